using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.SocialPlatforms;

/// <summary>
/// One row of the stage or survival-wave table, filled field by field from a downloaded sheet.
/// Field names must match the sheet's column headers.
/// </summary>
public struct StageInfo 
{
	public int index; // 웨이브 숫자, 어지간하면 배열의 인덱스와 숫자가 일치하는 것이 좋다.
	public string gameMode; // 게임모드, Survival, Waer4 ,, 등등 / GameMode.eMode.......
	public float streamSpeedMin; // 스트림이 움직이는 최소 속도.
	public float streamSpeedMax; // 스트림이 움직이는 최대 속도.
	public float spawnMinDelay; // 스폰 딜레이 최소치
	public float spawnMaxDelay; // 스폰 딜레이 최대치
	public float brawlMinDelay; // 브로울러 최소 딜레이
	public float brawlMaxDelay; // 브로울러 최대 딜레이
	public float colourRate; // 컬러가 나올 확률.
	public int healDelayCount; // 처음으로 힐러 몹이 나오기 까지의 딜레이
	public float enemyMinDistance; // 몹이 생성되는 최소 Y 범위 (55로 놓는걸 추천)
	public float enemyMaxDistance; // 몹이 생성되는 최대 Y 범위 (71로 놓는걸 추천)
	public float throwWeaponRate; // 무기가 생성될 확률
	public float ballRate; // 공이 생성될 확률
	public float specialWeaponRate; // 스페셜 웨폰이 생성될 확률
	public float throwerRate; // 몹이 던지기 공격을 할 확률
	public int bossLife; // 보스가 등장했을 때 보스의 라이프
	public int bossPattern; // 보스가 등장했을 때 보스의 패턴 (1.보통, 2.얼음송이공격, 3.독이펑펑)
	public float damageFactor; // 보스에게 가하는 데미지 팩터
	public string rewardType1; // 스테이지 클리어 보상 타입
	public int   rewardValue1; // 스테이지 클리어 보상 값
	public string rewardType2; // 스테이지 클리어 보상 타입
	public int   rewardValue2; // 스테이지 클리어 보상 값
	public string gradeRewardType1; // 스테이지 모든 등급 보상 타입
	public int   gradeRewardValue1; // 스테이지 모든 등급 보상 값
	public string gradeRewardType2;
	public int   gradeRewardValue2;
	public string gradeRewardType3;
	public int   gradeRewardValue3;
	public int   gradeReward1Count; // 등급 보상을 타입에 관계없이 1,2,3 각각의 보상을 받기 위해 어느정도의 정확도가 필요하지 정함
	public int   gradeReward2Count;
	public int   gradeReward3Count;
	public string desc; // 설명
	public float normalWeaponRate; // 보통 무기가 나올 비율
	public int healerCount; // 스트림에 등장하는 힐러몹의 숫자
	public int healerDelay; // 처음으로 나오는 힐러 몹까지의 딜레이;
	public int normalCount; // 스트림에 등장하는 보통 몹의 숫자
	public int brawlerCount; // 스트림에 등장하는 브로울러 몹의 숫자
	public int brawlerDelay; // 브로울러 몹이 처음으로 나오기까지의 딜레이
	public int colourCount; // 스트림에 등장하는 컬러 몹의 숫자
	public int colourDelay; // 컬러 몹이 처음으로 등장하기 까지의 딜레이
	public int lastBrawlerCount; // 보스 몹이 나오기 직전 나오는 브로울러 몹의 숫자
	public int bossCount; // 보통 1
	public int colourMaxLifeCount; // 컬러 몹이 나올 수 있는 최대의 숫자
	public int brawlerMaxLifeCount; // 브로울러의 최대 숫자
	public float timeLimit; // 제한시간
	public float brawlerSpeedFactor; // 브로울러 몬스터가 엉덩이 치기를 한 후 이동거리의 배율

	/// <summary>
	/// This equals the length of the list BuildEnemyTypeQueue returns, because every count below
	/// adds exactly one entry per unit.
	/// </summary>
	public int GetStreamEnemy() 
	{
		return normalCount + healerCount + brawlerCount + colourCount + lastBrawlerCount + bossCount;
	}

	public GameMode.eMode GetGameMode()
	{
		// Enum.Parse is case-sensitive and throws if gameMode is not an exact eMode name, so the
		// sheet text must match the enum.
		GameMode.eMode mode = (GameMode.eMode)Enum.Parse(typeof(GameMode.eMode), gameMode);
		return mode;
	}

	public struct EnemyDesc
	{
		public Enemy.eEnemyType type;
	}
	
	/// <summary>
	/// Builds the spawn order. Normal entries come first and keep the enum's default type. The
	/// special types are then scattered among them, and the tail entries are appended last.
	/// </summary>
	public List<EnemyDesc> BuildEnemyTypeQueue()
	{
		List<EnemyDesc> list = new List<EnemyDesc>();

		// The normal entries have to exist before the random inserts, because each insert position
		// is bounded by the current list.Count.
		for(int i = 0; i < normalCount; i++)
		{
			list.Add(new EnemyDesc());
		}

		for(int i = 0; i < healerCount; i++)
		{
			// The int Random.Range excludes its maximum, so an insert index runs from delay+1 to
			// Count-1 and never lands at the end. For example, with 10 entries and healerDelay 2,
			// the index falls in 3..9.
			list.Insert(UnityEngine.Random.Range(healerDelay + 1, list.Count), new EnemyDesc { type = Enemy.eEnemyType.Healer });
		}

		for(int i = 0; i < colourCount; i++)
		{
			// Each insert shifts later entries back. A delay is therefore only a minimum position
			// at the moment of insertion, and later inserts can push earlier specials further
			// back.
			list.Insert(UnityEngine.Random.Range(colourDelay + 1, list.Count), new EnemyDesc { type = Enemy.eEnemyType.Colour });
		}

		for(int i = 0; i < brawlerCount; i++)
		{
			list.Insert(UnityEngine.Random.Range(brawlerDelay + 1, list.Count), new EnemyDesc { type = Enemy.eEnemyType.Brawler });
		}

		// These are appended after all random inserts, so they always sit just before the boss
		// entries at the end.
		for(int i = 0; i < lastBrawlerCount; i++)
		{
			list.Add(new EnemyDesc { type = Enemy.eEnemyType.Brawler });
		}

		// Boss entries are appended last, so they are always the final entries in the list.
		for(int i = 0; i < bossCount; i++)
		{
			list.Add(new EnemyDesc { type = Enemy.eEnemyType.Colour });
		}

		return list;
	}
}

/// <summary>
/// Global tuning values. Instance itself is deserialized from sheet 0, so the field initializers
/// below only apply to columns the sheet leaves out.
/// </summary>
public class Config
{
	public static Config Instance;
	public static StageInfo m_CurInfo;
	public static StageInfo[] m_Waves;
	public static StageInfo[] m_Stages;

	/// <summary>
	/// True only once all three asynchronous loads in Load have completed.
	/// </summary>
	public static bool IsLoaded
	{
		get { return Instance != null && m_Waves != null && m_Stages != null; }
	}

	// 로드 잘못 했을 때 처음부터 다시 로드하라고 하는 함수 
	public static void Flush()
	{
		Instance = null;
		m_Waves = null;
		m_Stages = null;
	}

	private int m_iWave;
	public int wave 
	{
		get 
		{
			return m_iWave;
		}
		set {
			m_iWave = value;
		}
	}
	public int startSkill = 0;
	public int startArtifact = 0;
	public int enemyGradeGap = 50;
	public int missScorePenalty;
	public int getHitScorePenalty;
	public float survivalExpFactor;
	public float survivialCoinFactor;
	public int bonusCountMax = 150;
	public int bonusLifeMax = 3;
	public float timeattack = 60;

	public float hpDropProbability = 2.0f;
	public float timeDropProbability = 2.0f;
	
	public int tutorial1ItemReward;
	public int tutorial1GoldReward;
	public int tutorial2GoldReward;
	public int tutorial2CashReward;
	public int tutorial3GoldReward;

	public float feverMaxCount = 10;
	public float feverTime = 10;

	public float normalHatDelay = 6f;
	public float bonusSpeedFactor = 0.15f;

	public int enemyMaxCount = 25;

	public int	normalMystiqueBuyPrice;
	public int	rareMystiqueBuyPrice;
	public int	normalArtifactBuyPrice;
	public int	rareArtifactBuyPrice;

	public float slowDodgeDelay = 20;
	public int slowDodgeMinCount = 5;
	public int slowDodgeMaxCount = 10;

	public float streamAttackDelay = 0.5f;

	public int staminaPerSec = 60;

	public float probabilityImpaleActive = 1.0f;
	public float probabilityXyActiveActive = 1.0f;
	public float probabilityEnvActive = 1.0f;
	public float probabilityFatalityActive = 1.4f;
	public float probabilityFatalityWeaponActive = 1.4f;
	public float probabilityDelayedStrikeActive = 5.0f;
	public float probabilityPowerHitActive = 5.0f;
	public float probabilityStyleHitActiveActive = 10.0f;

	public float probabilityDeathFaceplant = 2.5f;
	public float probabilityDeathFlip = 2.0f;
	public float probabilityDeathSplat = 2.0f;
	public float probabilityDeathFly = 10.0f;
	public float probabilityDeathDropObject = 5.0f;

	public float usePresentPoint = 100.0f;
	public float hpConsume = 10.0f;

	public int continuePrice = 30;
	public float scpecialFreeAttackFactor;
	public float scpecialTheOneFactor;

	public int survivalKillCountForAd = 50;

	public int stageCountForAd = 6;

	public bool isDuringEvent = true;

	/// <summary>
	/// A wave past the end of the table reuses the last row. For example, with 20 wave rows, wave
	/// 25 reads index 19. m_CurInfo is assigned before StreamManager.Init runs.
	/// </summary>
	public void SetStageInfo()
	{
		if(GameMode.IsSuvival)
			m_CurInfo = m_Waves[Mathf.Min(wave, m_Waves.Length - 1)];
		else
			m_CurInfo = m_Stages[Mathf.Min(wave, m_Stages.Length - 1)];

		StreamManager.Instance.Init();
	}
	
	public float SpeedMin { get{ return m_CurInfo.streamSpeedMin; } }
	public float SpeedMax { get{ return m_CurInfo.streamSpeedMax; } }
	
	public float EnemyMinDistance { get{ return m_CurInfo.enemyMinDistance; } }
	public float EnemyMaxDistance { get{ return m_CurInfo.enemyMaxDistance; } }
	
	public float SpawnMaxDelay { get{ return m_CurInfo.spawnMaxDelay; } }
	
	public int HealDelayCount { get { return m_CurInfo.healDelayCount; } }
	
	public float DamageFactor { get { return m_CurInfo.damageFactor; } }
	
	/// <summary>
	/// The float Random.Range includes both ends, so a delay can equal either the minimum or the
	/// maximum.
	/// </summary>
	public float GetSpawnDelay()
	{
		return UnityEngine.Random.Range( m_CurInfo.spawnMinDelay, m_CurInfo.spawnMaxDelay );
	}
	
	public float GetBrawlDelay()
	{
		return UnityEngine.Random.Range( m_CurInfo.brawlMinDelay, m_CurInfo.brawlMaxDelay );
	}
	
	public bool CheckColourRate()
	{
		return Util.CheckProbability(m_CurInfo.colourRate);
	}
	
	public bool CheckThrowWeaponRate()
	{
		// The sheet rate is scaled by the skill multiplier before the roll.
		return Util.CheckProbability(m_CurInfo.throwWeaponRate * SkillManager.Instance.m_fThrowWeaponRate);
	}
	
	public bool CheckBallRate()
	{
		return Util.CheckProbability(m_CurInfo.ballRate);
	}
	
	public bool CheckSpecialWeaponRate()
	{
		return Util.CheckProbability(m_CurInfo.specialWeaponRate);
	}
	
	public bool CheckThrowerRate()
	{
		return Util.CheckProbability(m_CurInfo.throwerRate);
	}
	
	public int GetSlowDodgeCount()
	{
		// The int Random.Range excludes its maximum, hence the +1. With 5 and 10 the result is
		// 5..10 inclusive.
		return UnityEngine.Random.Range(slowDodgeMinCount, slowDodgeMaxCount + 1);
	}
	
	////////////////////////////////////////////
	// 구글 드라이브에서 로드 하는 함수들 
	////////////////////////////////////////////
	public static void Load()
	{
		// The guard only checks Instance, so once Instance is set, no table is requested again.
		if(Instance == null)
		{
			WWWData.RequestReadFromGoogleDrive( 0, (WWWData www) => 
			{
				Instance = www.GetInstance< Config >();
			});
			WWWData.RequestReadFromGoogleDrive( 2, (WWWData www) => 
			{
				m_Waves = www.GetInstance< StageInfo[] >();
			});
			WWWData.RequestReadFromGoogleDrive( 3, (WWWData www) => 
			{
				m_Stages = www.GetInstance< StageInfo[] >();
			});
		}
	}
}
