/*
 * Registers five makeup-screen signal types on top of the base module's bindings and unbinds them
 * before the base cleanup runs, so teardown reverses setup. Data setup and cleanup are left
 * entirely to the base class.
 */
using ZenmeNia;

namespace Game
{
    public class GameMakeupSceneModule : TallenorMakeupSceneModule
    {
        protected override void InitSignals ()
        {
            base.InitSignals ();

            Bind<MakeupCategoryClickSignal> ();
            Bind<MakeupItemDragStartSignal> ();
            Bind<TallenorMakeupItemClickSignal> ();
            Bind<MakeupClearDragStartSignal> ();
            Bind<MakeupClearDragEndSignal>();
        }

        protected override void CleanSignals ()
        {
            Unbind<MakeupCategoryClickSignal>();
            Unbind<MakeupItemDragStartSignal>();
            Unbind<TallenorMakeupItemClickSignal>();
            Unbind<MakeupClearDragStartSignal>();
            Unbind<MakeupClearDragEndSignal>();
            base.CleanSignals ();
        }

        protected override void InitDatas ()
        {
            base.InitDatas ();
        }

        protected override void CleanDatas ()
        {
            base.CleanDatas ();
        }
    }
}
