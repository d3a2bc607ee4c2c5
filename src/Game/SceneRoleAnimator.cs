/*
 * Holds one role's animator controller path and its ISceneAnimationData for a given scene and
 * role, all set once by the constructor and public afterwards.
 */
using UnityEngine;

namespace Game
{
    public class SceneRoleAnimator
    {
        public TallenorSceneID sceneID;
        public GameRoleID roleID;
        public string AnimatorControlPath;
        public ISceneAnimationData AnimatorControl;

        public SceneRoleAnimator(TallenorSceneID pSceneID, GameRoleID pRole, string pPath, ISceneAnimationData pCtrl)
        {
            this.sceneID = pSceneID;
            this.roleID = pRole;
            this.AnimatorControlPath = pPath;
            this.AnimatorControl = pCtrl;
        }
    }
}
