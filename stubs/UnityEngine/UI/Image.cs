// Stand-in for UnityEngine.UI's Image: a sprite with fill settings; SetNativeSize takes the sprite's size.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple = 0
        }

        float m_FillAmount = 1f;

        public Sprite sprite { get; set; }

        public Sprite overrideSprite { get; set; }

        public Type type { get; set; }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        public override Texture mainTexture
        {
            // Ignores overrideSprite in this stub, whereas Unity's Image takes overrideSprite
            // before sprite.
            get { return sprite != null ? sprite.texture : null; }
        }

        public override void SetNativeSize()
        {
            Sprite s = overrideSprite ?? sprite;
            if (s != null && rectTransform != null) rectTransform.sizeDelta = s.rect.size;
        }
    }
}
