// Stand-in for UnityEngine.UI's graphics: Graphic, MaskableGraphic, Text, Image.

namespace UnityEngine.UI
{
    /// <summary>
    /// Text stores null as empty text; Image clamps fillAmount into [0, 1].
    /// </summary>
    public class Graphic : UIBehaviour
    {
        private Color _color = Color.white;

        public virtual Color color
        {
            get { return _color; }
            set { _color = value; }
        }
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        private string _text = string.Empty;

        public virtual string text
        {
            get { return _text; }
            set { _text = value ?? string.Empty; }
        }
    }

    public class Image : MaskableGraphic
    {
        private float _fillAmount = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return _fillAmount; }
            set { _fillAmount = Mathf.Clamp01(value); }
        }
    }
}
