// Stand-in for the NGUI plug-in (not rebuilt): widgets hold the values the scripts set; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
}

public class UILabel : UIWidget
{
	public string text;
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UISlicedSprite : UISprite
{
}

public class UIFilledSprite : UISprite
{
	public float fillAmount;
}

public class UISlider : MonoBehaviour
{
	public float sliderValue;
}

public class UICheckbox : MonoBehaviour
{
	public bool isChecked;
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
}
