/*
 * Writes the text, reshaped by ArabicFixer.Fix, into the Text component on this GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using ArabicSupport;

public class FixText : MonoBehaviour {

	public bool tashkeel = true;
	public bool hinduNumbers = true;
	public void FixArText(string text){

		GetComponent<Text>().text = ArabicFixer.Fix(text);
	}

}
