/*
 * On Init, loads one clip for each GameSound value from Resources at "Audio/" plus the lowercased
 * enum name. Clips that fail to load are skipped with a warning. GetClipFor looks a sound up in
 * the filled dictionary and returns null with a warning when it is absent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay.Audio
{
	public class ClipsManager : Common.Managers.Manager
	{
		[HideInInspector]
		public Dictionary<GameSound, AudioClip> pairs = new Dictionary<GameSound, AudioClip>();

		public override void Init()
		{
			foreach(GameSound soundType in Enum.GetValues(typeof(GameSound)))
			{
				AudioClip clip = Resources.Load<AudioClip>("Audio/" + soundType.ToString().ToLower());
				if(clip == null)
				{
					Debug.LogWarning("Couldn't load clip " + soundType.ToString().ToLower());
					continue;
				}
				pairs.Add(soundType, clip);
			}
		}

		public AudioClip GetClipFor(GameSound soundType)
		{
			if(pairs.ContainsKey(soundType))
				return pairs[soundType];

			Debug.LogWarning("Can't find sound " + soundType.ToString().ToLower());
			return null;
		}		
	}	
}
