/*
 * Animates a Loading label with cycling dots, one step every 0.3 seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LoadingTextAnimation : MonoBehaviour
{
	Text text;
	int pts = 0;

	void Start()
	{
		text = GetComponent<Text>();

		StartCoroutine(Anim());
	}

	IEnumerator Anim()
	{
		yield return new WaitForSeconds(0.3f);
		text.text = "Loading\n";
		for (int i = 0; i < 3; i++)
		{
			if (i < pts + 1) text.text += ".";
			else text.text += " ";
		}
		// pts cycles through 0, 1 and 2, which gives 1, 2 and then 3 dots, padded with spaces to
		// three characters.
		pts = (pts + 1) % 3;

		if (gameObject.activeSelf)
		{
			StartCoroutine(Anim());
		}
	}
}
