/*
 * Plays sound effects through a single AudioSource. Start fills a name-to-clip dictionary from
 * m_SingleSounds, where a duplicate clip name makes Dictionary.Add throw. Start also saves the
 * inspector volume and mutes the source when effect sound is off. SoundPlay(string) maps a
 * category name to a clip array, picking a random index for -1, and otherwise looks the name up as
 * a single clip. Clips play as overlapping one-shots, except "theone_loop", which becomes the
 * looping clip until SetPlayLoop(false) is called.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {

	public static SoundManager Instance;

	private Dictionary<string, AudioClip> m_DicSingleSound = new Dictionary<string, AudioClip>();
	AudioSource m_AudioSource;

	public AudioClip[] m_SingleSounds;
	public AudioClip[] m_Hits;
	public AudioClip[] m_VoiceAttacks;
	public AudioClip[] m_VoiceHits;
	public AudioClip[] m_VoiceYells;
	public AudioClip[] m_VoiceScreams;
	public AudioClip[] m_EffectFatalitys;
	public AudioClip[] m_Moves;
	public AudioClip[] m_Lasers;
	public AudioClip[] m_Thuds;
	public AudioClip[] m_Finishs;
	public AudioClip[] m_Guts;
	public AudioClip[] m_Voice_Skill;
	public AudioClip[] m_Start_Round;
	public AudioClip[] m_Medal_Sound;

	public float m_fEffMInitVol = 0f;

	void Start () 
	{
		Instance = this;
		m_AudioSource = GetComponent<AudioSource>();
		foreach(AudioClip clip in m_SingleSounds)
		{
			m_DicSingleSound.Add(clip.name, clip);
		}
		
		m_fEffMInitVol = m_AudioSource.volume;
		m_AudioSource.volume = PlayerInfo.Instance.isEffectSoundOn ? m_fEffMInitVol : 0f;
	}

	void Update () {
	}

	void PlayOneShot(AudioClip clip)
	{
		// This clip is assigned as the source clip and looped, while all other clips play as
		// one-shots alongside it.
		if(clip.name == "theone_loop")
		{
			SetPlayLoop(true);
			m_AudioSource.clip = clip;
			m_AudioSource.Play();
		}
		else
		{
			m_AudioSource.PlayOneShot(clip);
		}
	}

	public void SetPlayLoop(bool bSet)
	{
		m_AudioSource.loop = bSet;
		if(!bSet)
		{
			// Turning looping off also removes the assigned clip.
			m_AudioSource.clip = null;
		}
	}

	void SoundPlay(AudioClip[] soundArray, int index)
	{
		if(index == -1)
			index = UnityEngine.Random.Range(0, soundArray.Length);
		
		// An out-of-range index is logged and nothing plays; an empty array gives Random.Range(0,
		// 0) = 0 against a last index of -1, which takes this path.
		if(soundArray.Length-1 < index)
		{
			Util.DebugLog(string.Format("Sound Error!!! {0}, {1}", soundArray.Length > 0 ? soundArray[0].name : "(no clips)", index));
			return;
		}
		
		PlayOneShot(soundArray[index]);
	}

	public void SoundPlay(string name, int index = -1)
	{
		// "Move" sounds play only while GameManager reports m_IsIntro as true.
		if(!GameManager.Instance.m_IsIntro && name == "Move")
			return;

		switch(name)
		{
			case "Hit": SoundPlay(m_Hits, index); break;
			case "VoiceHit": SoundPlay(m_VoiceHits, index); break;
			case "VoiceAttack": SoundPlay(m_VoiceAttacks, index); break;
			case "EffectFatality": SoundPlay(m_EffectFatalitys, index); break;
			case "VoiceYell": SoundPlay(m_VoiceYells, index); break;
			case "VoiceScream": SoundPlay(m_VoiceScreams, index); break;
			case "Move": SoundPlay(m_Moves, index); break;
			case "Laser": SoundPlay(m_Lasers, index); break;
			case "Thud": SoundPlay(m_Thuds, index); break;
			case "Finish": SoundPlay(m_Finishs, index); break;
			case "Guts": SoundPlay(m_Guts, index); break;
			case "VoiceSkill": SoundPlay(m_Voice_Skill, index); break;
			case "StartRound": SoundPlay(m_Start_Round, index); break;
			case "MedalSound": SoundPlay(m_Medal_Sound, index); break;
			default:
			{
				if(!m_DicSingleSound.ContainsKey(name))
				{
					// A name that matches neither a category nor a single clip is only logged.
					Util.DebugLog("Sound Error : " + name);
				}
				else
				{
					AudioClip clip = m_DicSingleSound[name];
					if(clip != null)
					{				
						PlayOneShot(clip);
					}
				}
			}break;
		}
	}

	public void SetVolume(float value)
	{
		// 1 restores the volume captured at Start and other values apply directly, regardless of
		// the effect-sound setting.
		m_AudioSource.volume = (value == 1f) ? m_fEffMInitVol : value;
	}
}
