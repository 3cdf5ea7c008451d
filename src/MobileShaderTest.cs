/*
 * Stress-tests effect spawning: each tenth of a second of game time it spawns count blood effects
 * and count fist effects at random points within a unit circle. OnGUI buttons change the count by
 * ten, slow time, swap sprite shaders between two arrays, and choose the fist prefab with or
 * without an animator.
 */
using UnityEngine;
using System;

public class MobileShaderTest : MonoBehaviour
{
	public GameObject m_blood;
	public GameObject m_fist;
	public GameObject m_fistNoAnimator;
	
	private float time;
	private int count = 1;
	
	private bool mobileShader = false;
	
	public Shader[] mobile;
	public Shader[] normal;

	private bool noAnimator = true;

	void Start()
	{
		// Disabling vSync and setting targetFrameRate to -1 leave the frame rate uncapped by these
		// settings.
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = -1;
	}

	void Update()
	{
		if(time < Time.time)
		{
			// time moves by a fixed 0.1 per batch, so after a stall, several updates in a row
			// spawn until it catches up with Time.time.
			time += 0.1f;
			
			for(int i =0; i<count;++i)
			{
				EffectPool.Instantiate(m_blood, UnityEngine.Random.insideUnitCircle *1, Quaternion.identity);
				if(noAnimator)
				{
					EffectPool.Instantiate(m_fistNoAnimator, UnityEngine.Random.insideUnitCircle *1, Quaternion.identity);
				}
				else
				{
					EffectPool.Instantiate(m_fist, UnityEngine.Random.insideUnitCircle *1, Quaternion.identity);
				}
			}
		}
	}
	
	
	void OnGUI()
	{
		int s = 10;
		GUILayoutOption option = GUILayout.Height(50);
		
		GUILayout.Space(s);
		if(GUILayout.Button("Add",option))
		{
			count += 10;
		}
		GUILayout.Space(s);
		if(GUILayout.Button("Subtract",option))
		{
			count -= 10;
		}
		if(GUILayout.Button("Pause",option))
		{
			if(Time.timeScale != 1.0f)
			{
				Time.timeScale = 1;
			}
			else
			{
				// Pausing uses a near-zero time scale, and pressing again restores 1.
				Time.timeScale = 0.001f;
			}
		}
		

		GUILayout.Space(s);
		if(GUILayout.Button("ToggleShader",option))
		{
			mobileShader = !mobileShader;
			
			GameObject[] obj = new GameObject[]{m_fist, m_blood};
			object[] shader = new object[2];
			// shader[0] holds the array to replace and shader[1] holds its replacements, matched
			// by index, so mobile[i] and normal[i] must form a pair.
			if(mobileShader)
			{
				shader[0] = normal;
				shader[1] = mobile;
			}
			else
			{
				shader[1] = normal;
				shader[0] = mobile;
			}
			
			foreach(var o in obj)
			{
				var renders = o.GetAllComponentsInChildren<SpriteRenderer>();
				foreach(var r in renders)
				{
					Shader[] from = shader[0] as Shader[];
					Shader[] to = shader[1] as Shader[];
					for(int i=0; i<from.Length; ++i)
					{
						if(r.sharedMaterial.shader.Equals(from[i]))
						{
							r.sharedMaterial.shader = to[i];
						}
					}
				}
			}
		}
		GUILayout.Label(string.Format("mobileShader:{0}",mobileShader));
		
		GUILayout.Space(s);
		if(GUILayout.Button("ToggleAnimator",option))
		{
			noAnimator = !noAnimator;
		}
		GUILayout.Label(string.Format("noAnimator:{0}",noAnimator));
	}
	
}
