/*
 * Rate-us popup that routes its buttons to the injected rate-us service. Later closes the popup,
 * RateNow reports a Rate result, and AskMe toggles a flag that m_AskTrue mirrors. Closing reports
 * a Close result together with that flag.
 */
using UnityEngine;
using ZenmeNia;
using UnityEngine.UI;


public class GmaeRateUS : TallenorGenericPopupBase {

	[SerializeField]
	private GameObject m_AskTrue;

	private bool mAskStatus;

	private TabTale.RateUsService mRateUsService;

	[Inject]
	public TabTale.IRateUsService rateUsService { get; set; }


	protected override void Start ()
	{
		// Setting the flag through the property keeps m_AskTrue in step with its starting false
		// value.
		askStatus = mAskStatus;
		// This cast needs the injected service to be of this concrete type.
		mRateUsService = (TabTale.RateUsService)this.rateUsService;
		base.Start ();
	}


	protected override void OnButtonClickWithButtonName (string buttonName)
	{
		base.OnButtonClickWithButtonName (buttonName);

		switch (buttonName) {
		case "Later":
			CloseBtnClick ();
			break;
		case "RateNow":
			mRateUsService.DialogResultEvent (TabTale.RateUsDialogResult.Rate, true);
			break;
		case "AskMe":
			askStatus = !mAskStatus;
			break;
		default:
			break;
		}
	}



	protected override void CloseBtnClick() {

		mRateUsService.DialogResultEvent (TabTale.RateUsDialogResult.Close, mAskStatus);

		base.CloseBtnClick ();
	}

	private bool askStatus 
	{
		get
		{
			return mAskStatus;
		}
		set
		{
			mAskStatus = value;
			m_AskTrue.SetActive (value);
		}
	}



}
