using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Plays particle effects by view name; a name with no view plays a blank placeholder.
    /// One-shot effects remove themselves, loop effects stay until RecycleLoopPartical.
    /// </summary>
    public class EffectMgr : TMonoSingleton<EffectMgr>
    {
        private const string MONSTER_ATTACKED_EFFECT = "Partical_monster_attacked";
        /// <summary>
        /// How long a one-shot effect lasts when its caller gives no duration.
        /// </summary>
        private const float DEFAULT_EFFECT_TIME = 2f;

        #region Public
        /// <summary>
        /// Effects load by name on first use, so there is nothing to prepare.
        /// </summary>
        public void Init()
        {
        }

        public GameObject PlayLoopEffect(string effectName, Transform parent, Vector3 localPos, Quaternion rotation)
        {
            GameObject effect = CreateEffect(effectName, parent);
            effect.transform.localPosition = localPos;
            effect.transform.localRotation = rotation;
            return effect;
        }

        public void RecycleLoopPartical(GameObject effect)
        {
            Destroy(effect);
        }

        /// <summary>
        /// Plays a one-shot effect at a world position. With isAutoRecycle it is removed after
        /// duration seconds, or after the default time when duration is 0.
        /// </summary>
        public GameObject PlayEffByPro(string effectName, Vector3 pos, Quaternion rotation, bool isAutoRecycle, float duration, Transform parent)
        {
            GameObject effect = CreateEffect(effectName, parent);
            effect.transform.position = pos;
            effect.transform.rotation = rotation;
            if (isAutoRecycle)
            {
                Destroy(effect, duration > 0 ? duration : DEFAULT_EFFECT_TIME);
            }
            return effect;
        }

        public void PlayMonsterAttackedParticle(Transform parent, Vector3 pos, Quaternion rotation, float duration)
        {
            PlayEffByPro(MONSTER_ATTACKED_EFFECT, pos, rotation, true, duration, parent);
        }
        #endregion

        #region Private
        private GameObject CreateEffect(string effectName, Transform parent)
        {
            GameObject prefab = Resources.Load(effectName) as GameObject;
            if (prefab == null)
            {
                GameObject placeholder = new GameObject(effectName);
                placeholder.transform.SetParent(parent, false);
                return placeholder;
            }
            return Instantiate(prefab, parent);
        }
        #endregion
    }
}
