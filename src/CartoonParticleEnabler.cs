using System;
using UnityEngine;

[Serializable]
public class ParticleLists
{
	public string mID;
	public ParticleSystem[] mParticles;
}

/// <summary>
/// Used to change the particle intensity and direction according to the kick
/// </summary>
public class CartoonParticleEnabler : MonoBehaviour {
	
	/// <summary>
	/// The list of particle lists
	/// </summary>
	public ParticleLists[] mListOfParticles;

	/// <summary>
	/// Looking for the specific particle, and then sets its intensity
	/// </summary>
	public void UpdateParticle()
	{
		//Goes through all the particle lists
		for(int i = 0; i < this.mListOfParticles.Length; i++)
		{
			//Goes through all inner particles
			for(int j = 0; j < this.mListOfParticles[i].mParticles.Length; j++)
			{
				//If this is the current particle
				if(this.mListOfParticles[i].mParticles[j] != null)
				{
					// Within each list only the particle at the current shot-level index emits;
					// every other one is switched off. Null entries are skipped.
					this.mListOfParticles[i].mParticles[j].enableEmission = j == (int)FootballHandler.mShotLevel;
				}
			}
		}
	}
}
