/*
 * Presents one content unlock, chosen by type from the configured UnlockItems, with its name,
 * description and scaled icon. A fresh unlock replays the attached tweens from the start and plays
 * a timed pair of sounds. One already unlocked jumps the tweens straight to their end state.
 * Closing goes to a scene picked by tutorial progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class ContentUnlockItem
{
	public string unlockName;

	public ContentUnlockType unlockType;

	public string iconName;

	public float iconScale;

	public string description;
}
	public class ContentUnlockPopupParams
	{
		public ContentUnlockType UnlockType { get; private set; }

		public bool WasAlreadyUnlocked { get; private set; }

		public ContentUnlockPopupParams(ContentUnlockType unlockType, bool wasAlreadyUnlocked)
		{
			WasAlreadyUnlocked = wasAlreadyUnlocked;
			UnlockType = unlockType;
		}
	}
	public class ContentUnlockPopup : ParametrisedPopup
	{
		public ContentUnlockItem[] UnlockItems;

		public UILabel unlockName;

		public UILabel unlockDescription;

		public UISprite unlockSprite;

		public Transform spritePivot;

		public GameObject[] tweens;

		public override void InitPopup(object arg)
		{
			ContentUnlockPopupParams unlockParams = (ContentUnlockPopupParams)arg;
			// First throws when no item matches the requested type, so every type this popup shows
			// needs an entry.
			ContentUnlockItem contentUnlockItem = UnlockItems.First((ContentUnlockItem x) => x.unlockType == unlockParams.UnlockType);
			unlockName.text = contentUnlockItem.unlockName;
			unlockDescription.text = contentUnlockItem.description;
			unlockSprite.spriteName = contentUnlockItem.iconName;
			// Setting the sprite to its native size first lets iconScale on the pivot act as a
			// plain multiplier.
			unlockSprite.MakePixelPerfect();
			spritePivot.localScale = new Vector3(contentUnlockItem.iconScale, contentUnlockItem.iconScale, 1f);
			// Lazy query: GetComponents runs again each time tweeners is enumerated.
			IEnumerable<UITweener> tweeners = tweens.SelectMany((GameObject x) => x.GetComponents<UITweener>());
			if (!unlockParams.WasAlreadyUnlocked)
			{
				Extensions.Each(tweeners, (UITweener x) => x.ResetToBeginning());
				Extensions.Each(tweeners, (UITweener x) => x.PlayForward());
				StartCoroutine(PlaySounds());
			}
			else
			{
				Extensions.Each(tweeners, (UITweener x) => x.SetToEnd());
			}
		}

		private IEnumerator PlaySounds()
		{
			MusicManager.Instance.Stop();
			MusicManager.Instance.Continue(false, false, 13f);
			SoundsManager.Instance.Play("UnlockRising");
			// A real-time wait, so the reveal sound follows three seconds later even when the time
			// scale has changed.
			yield return new WaitForSecondsRealtime(3f);
			SoundsManager.Instance.Play("UnlockReveal");
		}

		public void Close()
		{
			GameWidePopupController.Instance.Hide();
			if (TutorialPersistance.Value == TutorialProgress.t2_GiftResolved)
			{
				ScreenManager.Instance.SwitchScene(typeof(SkillTreeScene));
			}
			else
			{
				ScreenManager.Instance.Reload();
			}
		}
	}
