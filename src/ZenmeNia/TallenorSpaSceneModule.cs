/*
 * Registers the three spa signal types when the scene module sets up its signals and unbinds the
 * same three on cleanup. Its data setup and cleanup simply call the base.
 */
namespace ZenmeNia
{
    public class TallenorSpaSceneModule : TallenorSceneModuleBase
    {
        protected override void InitSignals()
        {
            base.InitSignals();
            this.Bind<SpaNextSignal>();
            this.Bind<SpaCategorySignal>();
            this.Bind<SpaItemDragStartSignal>();
        }

        protected override void CleanSignals()
        {
            base.CleanSignals();
            this.Unbind<SpaNextSignal>();
            this.Unbind<SpaCategorySignal>();
            this.Unbind<SpaItemDragStartSignal>();
        }

        protected override void InitDatas()
        {
            base.InitDatas();
        }

        protected override void CleanDatas()
        {
            base.CleanDatas();
        }
    }
}
