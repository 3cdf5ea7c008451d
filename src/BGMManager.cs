/*
 * Keeps one music player alive across scene loads and chooses which clip it plays. The first
 * instance to run Start becomes Instance and survives loads, and later copies destroy themselves.
 * SetLobbyBGM, SetInGameBGM and SetBonusBGM each pick a clip name and pass it to SetBGM, which
 * finds the clip in m_bgms. The volume setters treat 1 as a request to restore the volume captured
 * at Start.
 */
using UnityEngine;
using System;

public class BGMManager : MonoBehaviour {
	
	public AudioSource m_BGMAudioSource;
	public AudioClip[] m_bgms;
	public static BGMManager Instance = null;
	public float m_fBGMInitVol = 0f;

	void Start () {

		if(Instance != null)
		{
			Destroy(this.gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
			
			Instance = this;
			// The inspector volume is captured before any muting, so that passing 1 later can
			// restore it.
			m_fBGMInitVol = m_BGMAudioSource.volume;
			m_BGMAudioSource.volume = PlayerInfo.Instance.isBGSoundOn ? m_fBGMInitVol : 0f;
		}
	}

	public void SetBGMContorl(float fvolume)
	{
		// 노리 켬 구분.
		if(!PlayerInfo.Instance.isBGSoundOn) return;
		
		// A value of 1 means the captured start volume, so a start volume of 0.6 gives 0.6; any
		// other value, such as 0.3, is applied unchanged.
		float setvol = (fvolume == 1f) ? m_fBGMInitVol : fvolume;
		m_BGMAudioSource.volume = setvol;
	}
	
	public void SetBGM(string name, bool restartBGM = false)
	{
		AudioClip nextAudioclip = GetAudioClip(name);
		
		// When the clip is unchanged it keeps playing from its current position, unless restartBGM
		// forces a restart.
		if(restartBGM || m_BGMAudioSource.clip != nextAudioclip)
		{
			m_BGMAudioSource.Stop();
			m_BGMAudioSource.clip = nextAudioclip;
			m_BGMAudioSource.Play();
		}
	}

	public void SetLobbyBGM()
	{
		if(Config.Instance.isDuringEvent)
		{
			SetBGM("title");
		}
		else
		{
			SetBGM("title.old");
		}
	}

	public void SetInGameBGM()
	{
		string bgmName;


		if(GameMode.IsSuvival)
		{
			if(BonusManager.IsActive)
			{
				bgmName = "bonus1";
			}
			else
			{
				string[] bgms = new string[]{"music1", "music2", "music4", "music5", "music6", "music7", "music8"};
				// The integer Random.Range excludes its maximum, so any of the seven names can be
				// chosen; if the pick matches the current clip, that clip simply keeps playing.
				bgmName = bgms[UnityEngine.Random.Range(0, bgms.Length)];
			}
		}
		else
		{
			switch(GameMode.m_Mode)
			{
			case GameMode.eMode.BossRound:
				bgmName = "boss";
				break;
			case GameMode.eMode.RetroFilmRound:
				bgmName = "sepia";
				break;
			case GameMode.eMode.LightSwordRound:
			case GameMode.eMode.NunchakuRound:
				bgmName = "bonus1";
				break;
			case GameMode.eMode.DefenderRound:
			case GameMode.eMode.DaggerRound:
			case GameMode.eMode.BombRound:
				bgmName = "music6";
				break;
			default:
				string[] bgms = new string[]{"music1", "music2", "music4", "music5", "music7", "music8"};
				bgmName = bgms[UnityEngine.Random.Range(0, bgms.Length)];
				break;
			}
		}
		
		SetBGM(bgmName);
	}

	private AudioClip GetAudioClip(string name)
	{
		// Returns the first clip whose asset name equals name, or null when none matches.
		return Array.Find(m_bgms, delegate(AudioClip bgm){
			return bgm.name == name;
		});
	}

	public void SetBonusBGM()
	{
		SetBGM("bonus1");
	}

	public void SetVolume(float value)
	{
		m_BGMAudioSource.volume = (value == 1f) ? m_fBGMInitVol : value;
	}
}
