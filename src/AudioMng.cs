/*
 * Holds the sound on/off switches and their side effects. Switching sound effects shows or hides
 * every live object in m_listEnvironmentSE. Switching background music mutes m_curBGSource or
 * restores it to m_volumeBG.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AudioMng : MonoSingleton<AudioMng>
{
	public AudioSource m_curBGSource;

	public AudioSource m_curUISE;

	public float m_volumeSE = 1f;

	private bool enableSE = true;

	public float m_volumeBG = 1f;

	private bool enableBG = true;

	public List<GameObject> m_listEnvironmentSE = new List<GameObject>();

	public bool EnableBGSE
	{
		get
		{
			// Reads true only when both channels are on. The setter goes through both properties
			// so their side effects run.
			return enableBG && enableSE;
		}
		set
		{
			m_enableSE = value;
			m_enableBG = value;
		}
	}

	public bool m_enableSE
	{
		get
		{
			return enableSE;
		}
		set
		{
			enableSE = value;
			foreach (GameObject item in m_listEnvironmentSE)
			{
				// The second check skips objects that Unity has already destroyed but that are
				// still held in the list.
				if (item != null && !item.Equals(null))
				{
					item.SetActive(enableSE);
				}
			}
		}
	}

	public bool m_enableBG
	{
		get
		{
			return enableBG;
		}
		set
		{
			enableBG = value;
			if (m_curBGSource != null)
			{
				// Muting only sets the volume to 0. Playback keeps running, so turning music back
				// on resumes at m_volumeBG.
				m_curBGSource.volume = ((!enableBG) ? 0f : m_volumeBG);
			}
		}
	}
}
