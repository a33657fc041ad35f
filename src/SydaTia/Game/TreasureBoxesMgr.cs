/*
 * Spawns treasure boxes one at a time. Init reads the spawn interval from talent data and has
 * Timer call a tick once per second. Each tick counts up m_SpawnTreasureBoxTime, and once the
 * count passes the interval, a box is spawned at a random PathMgr way point and turned upright on
 * the world. BoxCollected recycles the current box and restarts the count.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    public class TreasureBoxesMgr : TSingleton<TreasureBoxesMgr>
    {
        //宝箱生成的时间间隔
        private float m_SpawnTreasureBoxInterval = -1f;
        private float m_SpawnTreasureBoxTime;

        private TreasureBoxController m_CurTreasureBox;

        public float SpawnTreasureBoxTime
        {
            set
            {
                m_SpawnTreasureBoxTime = value;
            }
        }

        public void Init()
        {
            m_SpawnTreasureBoxInterval = GameDataMgr.S.GetTalentData().GetFindTreasureTime();
            StartSpawnTreasureBox();
        }

        public void BoxCollected()
        {
            TMonoSingleton<GameObjectPoolMgr>.S.Recycle(m_CurTreasureBox.gameObject);
            m_CurTreasureBox = null;
            m_SpawnTreasureBoxInterval = GameDataMgr.S.GetTalentData().GetFindTreasureTime();
            // Resetting the count makes the next box wait a full interval again.
            m_SpawnTreasureBoxTime = 0;
        }

        private void StartSpawnTreasureBox()
        {
            //每隔1秒做一次判断
           TMonoSingleton<Timer>.S.Post2Really(SpawnTreasureBox,1f,-1);
        }

        /// <summary>
        /// The interval is re-read on every tick so talent changes apply at once; a value of -1
        /// stops both counting and spawning.
        /// </summary>
        private void SpawnTreasureBox(int count)
        {
            if (m_CurTreasureBox!=null)
            {
                return;
            }

            m_SpawnTreasureBoxInterval = GameDataMgr.S.GetTalentData().GetFindTreasureTime();
            if (m_SpawnTreasureBoxInterval == -1f)
            {
                return;
            }

            m_SpawnTreasureBoxTime++;
            // The count goes up by one per tick, and the comparison is strict: with an interval of
            // 30 a box appears on the 31st tick, then the count returns to 0.
            if (m_SpawnTreasureBoxTime > m_SpawnTreasureBoxInterval && m_CurTreasureBox == null)
            {
                SpawnTreasureBox();
                m_SpawnTreasureBoxTime = 0f;
            }
        }

        private Vector3 GetTargetPos(Vector3 shipPos)
        {
            var worldController = Object.FindObjectOfType<WorldController>();
            var worldRadius = worldController.GetWorldRadius();
            var worldPos = worldController.transform.position;
            // A point at half the world radius from the center, on the line toward shipPos; with
            // radius 300 it lies 150 units from the center.
            var worldTopPos = worldPos + worldRadius * 0.5f* (shipPos - worldPos).normalized;
            return worldTopPos;
        }

        private void SpawnTreasureBox()
        {
            var wayPoint = TMonoSingleton<PathMgr>.S.GetRandomWayPoint();
            var treasureObj = TSingleton<WorldLoader>.S.SpawnTreasureBox(TreasureBoxController.BoxType.Small, wayPoint.transform.position);
            //turn the box to the proper rotation!
            ChangeRotation(treasureObj);
            Debug.Log("TreausreBox position is: "+treasureObj.transform.position);
            m_CurTreasureBox = treasureObj.GetComponent<TreasureBoxController>();
        }

        private void ChangeRotation(GameObject treasureObj)
        {
            var body = treasureObj.transform;
            Vector3 gravityUp = (body.position - WorldController.S.transform.position).normalized;
            Vector3 bodyUp = body.up;

            // Turns the box's up axis onto the outward direction from the world center, keeping
            // its heading as far as possible.
            body.rotation = Quaternion.FromToRotation(bodyUp, gravityUp) * body.rotation;
        }
    }
}
