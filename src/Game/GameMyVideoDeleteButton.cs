/*
 * Button that, when clicked, asks its serialized video item view to delete that video.
 */
using UnityEngine;
using ZenmeNia;

namespace Game
{
    public class GameMyVideoDeleteButton : TallenorUINormalButton
    {
        [SerializeField]
        private GameMyVideoItemView m_CurVideoItem;

        protected override void OnClick()
        {
            m_CurVideoItem.DeleteVideo();
        }

    }
}
