using UnityEngine;
#if NGUI

namespace I2.Loc
{
	public class SpawnParticle : MonoBehaviour 
	{
		public GameObject ParticlePrefab;

		Particle mCurrentParticle;

		public void CreateParticle ()
		{
			if (ParticlePrefab != null) 
			{
				mCurrentParticle = NGUITools.AddChild(gameObject, ParticlePrefab ).AddComponent<Particle>();
				mCurrentParticle.GetComponent<UISprite>().depth = GetComponent<UISprite>().depth+1;
			}
		}

		public bool IsAlive()
		{
			return mCurrentParticle!=null;
		}

		public void DestroyParticle()
		{
			if (mCurrentParticle) mCurrentParticle.BeginDestroy();
		}
	}
}

#endif
