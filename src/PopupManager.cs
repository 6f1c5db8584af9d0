/*
 * Scene singleton that holds popup and feedback animation objects. Its static helpers fire the
 * "Start" trigger on the validate or decline animator, or show the screenshot popup with the
 * message placed in the first Text found in its children.
 */
using SwissArmyKnife;
using UnityEngine;
using UnityEngine.UI;

public class PopupManager : Singleton<PopupManager> 
{
	public GameObject popupInfo;
	public GameObject popupScreenshot;

	public GameObject animationValidate;
	public GameObject animationDecline;

	public static void PlayDecline()
	{
		Singleton<PopupManager>.Instance.animationDecline.GetComponent<Animator>().SetTrigger("Start");
	}

	public static void PlayValidate()
	{
		Singleton<PopupManager>.Instance.animationValidate.GetComponent<Animator>().SetTrigger("Start");
	}

	public static void NoticeScreenshotSetup(string message)
    {
		Singleton<PopupManager>.Instance.popupScreenshot.SetActive(true);
		Text text = Singleton<PopupManager>.Instance.popupScreenshot.GetComponentInChildren<Text>();
		text.text = message;
    }
}
