/*
 * Attaches this object to a scene object found by name. Each frame, until the object named
 * BoneName exists, Update keeps searching. Once the object is found, Update reparents this object
 * under it and applies the local pos, rotate and the scale captured in Start.
 */
using TabTale;
using UnityEngine;

namespace Game
{
    public class GameClinicItemWoundView : GameView
    {
        public string BoneName;
        private GameObject ObjParent;
        public Vector3 pos;
        public Vector3 rotate;

        [HideInInspector]
        public Renderer mRenderer;
        Vector3 mOriginScale = Vector3.one;

        protected override void Start ()
		{
			base.Start();

			mOriginScale = transform.localScale;

			mRenderer = transform.GetComponent<Renderer>();
		}

        void Update()
        {
            if (ObjParent == null && GameObject.Find(BoneName) != null)
            {
                ObjParent = GameObject.Find(BoneName);
                transform.SetParent(ObjParent.transform);
                transform.localPosition = pos;
                transform.localEulerAngles = rotate;
				// SetParent keeps the world transform by default, which alters the local scale, so
				// the scale captured in Start is re-applied.
				transform.localScale = mOriginScale;
            }
        }
    }
}
