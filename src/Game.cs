/*
 * Keeps one Game object alive across level loads and stores its options, slots and purchase flags
 * in PlayerPrefs. Flags are 0/1 ints that default to on, except the two purchase flags, which
 * default to off. Each write saves immediately. PlayMusic remembers the clip even while music is
 * off, so turning Music on resumes that clip. Effects gates every one-shot sound. Save slots are
 * strings under "slot"+i with titles under "title"+i.
 */
using UnityEngine;

/// <summary>Kept across levels: sound, options, save slots and purchases.</summary>
public class Game : MonoBehaviour
{
	public static Game sharedGame;
	public AudioClip audioTap;
	public AudioClip audioBonus;
	public AudioClip audioApplause;
	public int slot;
	AudioClip music;

	void Awake()
	{
		// Level 0 is loaded again on quitting to the menu; the first Game stays.
		if (sharedGame)
		{
			// The returning Game is destroyed so that the first one's clips and music stay in use.
			Destroy(gameObject);
			return;
		}
		sharedGame = this;
		DontDestroyOnLoad(gameObject);
	}

	public void PlayMusic(AudioClip clip)
	{
		// The clip is stored before the check, so switching Music on later plays it.
		music = clip;
		if (Music)
		{
			audio.clip = clip;
			audio.loop = true;
			audio.Play();
		}
	}

	public static bool Music
	{
		get { return GetFlag("Music"); }
		set
		{
			SetFlag("Music", value);
			if (value)
				sharedGame.PlayMusic(sharedGame.music);
			else
				sharedGame.audio.Stop();
		}
	}

	public static bool Effects
	{
		get { return GetFlag("Effects"); }
		set { SetFlag("Effects", value); }
	}

	public static bool UseWheel
	{
		get { return GetFlag("UseWheel"); }
		set { SetFlag("UseWheel", value); }
	}

	/// <summary>The ad removal is bought.</summary>
	public bool PurchasedCheck
	{
		// This defaults to 0, so it starts off, unlike GetFlag's default of on.
		get { return PlayerPrefs.GetInt("PurchasedCheck", 0) != 0; }
		set { SetFlag("PurchasedCheck", value); }
	}

	public bool anyItemPurchase
	{
		get { return PlayerPrefs.GetInt("anyItemPurchase", 0) != 0; }
		set { SetFlag("anyItemPurchase", value); }
	}

	static bool GetFlag(string key)
	{
		// With a default of 1, Music, Effects and UseWheel are on for a new player.
		return PlayerPrefs.GetInt(key, 1) != 0;
	}

	static void SetFlag(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
		PlayerPrefs.Save();
	}

	public void PlayTap()
	{
		PlayClipAtPoint(audioTap, Vector3.zero);
	}

	public void PlayBonus()
	{
		PlayClipAtPoint(audioBonus, Vector3.zero);
	}

	public void PlayApplause()
	{
		PlayClipAtPoint(audioApplause, Vector3.zero);
	}

	public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
	{
		if (Effects)
			AudioSource.PlayClipAtPoint(clip, position);
	}

	public static string GetSlotData(int i)
	{
		// A slot that was never saved returns "", and its title returns "Empty".
		return PlayerPrefs.GetString("slot" + i, "");
	}

	/// <summary>null clears the slot.</summary>
	public static void SetSlotData(int i, string s)
	{
		SetString("slot" + i, s);
	}

	public static string GetSlotTitle(int i)
	{
		return PlayerPrefs.GetString("title" + i, "Empty");
	}

	public static void SetSlotTitle(int i, string s)
	{
		SetString("title" + i, s);
	}

	static void SetString(string key, string s)
	{
		if (s == null)
			PlayerPrefs.DeleteKey(key);
		else
			PlayerPrefs.SetString(key, s);
		PlayerPrefs.Save();
	}

	public void BuyFullVersion()
	{
		GoogleIAB.purchaseProduct("full_version");
	}
}
