using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using TabTale;

namespace ZenmeNia
{
	/// <summary>
	/// A scene's bindings: it binds its signals and data when the scene loads, before the scene's
	/// views are injected, and unbinds them when the main controller leaves the scene.
	/// </summary>
	public class TallenorSceneModuleBase : GameView
	{
		protected override void Awake()
		{
			InitSignals();
			InitDatas();
			TallenorRoot.Binder.Bind<TallenorSceneModuleBase>().ToValue(this);
			TallenorMainController.Instance.SetCurModule(this);
			base.Awake();
		}

		/// <summary>
		/// Called by the main controller when the scene is left.
		/// </summary>
		public void UnloadModule()
		{
			CleanSignals();
			CleanDatas();
			TallenorRoot.Binder.Unbind<TallenorSceneModuleBase>();
		}

		protected virtual void InitSignals()
		{
		}

		protected virtual void CleanSignals()
		{
		}

		protected virtual void InitDatas()
		{
		}

		protected virtual void CleanDatas()
		{
		}

		protected void Bind<T>()
		{
			TallenorRoot.Binder.Bind<T>().ToSingleton();
		}

		/// <summary>
		/// Also drops a command bound to the signal.
		/// </summary>
		protected void Unbind<T>()
		{
			TallenorRoot.Binder.Unbind<T>();
			CommandBinder commandBinder = TallenorRoot.GetInstance<CommandBinder>();
			if (commandBinder.HasBinding(typeof(T)))
			{
				commandBinder.Unbind(typeof(T));
			}
		}

		/// <summary>
		/// Binds the signal as a singleton and runs a new TCommand on each dispatch.
		/// </summary>
		protected void BindCommand<TSignal, TCommand>() where TSignal : BaseSignal where TCommand : Command
		{
			Bind<TSignal>();
			CommandBinder commandBinder = TallenorRoot.GetInstance<CommandBinder>();
			commandBinder.Bind<TSignal>().To<TCommand>();
		}
	}
}
