using UnityEngine;
using UnityEngine.UI;

public class BtnAnim : MonoBehaviour 
{
	public float lockTime;
	
	// Empties the button's fill; Update refills it over lockTime, and UI reads a fill of 1 as ready.
	public void ShowAnim()
	{
		GetComponent<Image>().fillAmount = 0;
	}
	
	void Update()
	{
		Image btnImage = GetComponent<Image>();
		if(btnImage.fillAmount < 1)
		{
			btnImage.fillAmount += Time.deltaTime / lockTime;
			if(btnImage.fillAmount > 1)
				btnImage.fillAmount = 1;
		}
	}
}
