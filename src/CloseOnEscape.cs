/*
 * Destroys its own game object when Escape is held, first playing the optional close sound through
 * the shared sound controller.
 */
using SwissArmyKnife;
using UnityEngine;

public class CloseOnEscape : MonoBehaviour 
{
	public AudioClip closeSound;

	private void Update()
	{
		if (Input.GetKey(KeyCode.Escape) )
		{
			if (closeSound)
				Singleton<SoundController>.Instance.PlayClip(closeSound);

			Destroy(gameObject);
		}
	}
}
