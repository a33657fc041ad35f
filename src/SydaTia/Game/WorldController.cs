/*
 * Controls the planet. It publishes itself as S, sets up its data, view, gravity attractor,
 * harbors and paths, and in Start spawns the saved gravity bodies and registers them with the
 * attractor. Events spawn ships, remove and recycle ships, or turn the planet so a given point
 * faces the camera. Swipes call Rotate, which turns the view directly; after StartRotateDecrease,
 * Update keeps turning it at a shrinking speed until the speed reaches zero. Rotate is ignored
 * while an automatic turn is running.
 */
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	public class WorldController : EntityController
	{
		public static WorldController S = null;

		private WorldData m_WorldData;
		private WorldView m_WorldView;

		private GravityAttractor m_GravityAttractor;

		//自动旋转到指定位置
		private bool m_RotateToTargetQuaternion = false;
		/// <summary>
		/// Set by the OnRotateShip event; Update slerps toward it while m_RotateToTargetQuaternion
		/// is true.
		/// </summary>
		private Quaternion m_RotateTargetQuaternion;

		public GravityAttractor GravityAttractor
		{
			get
			{
				// Fetched lazily, so callers get the component even before Init has run.
				if (m_GravityAttractor == null)
				{
					m_GravityAttractor = GetComponent<GravityAttractor>();
				}
				return m_GravityAttractor;
			}
		}

		private float m_RotateX;
		private float m_RotateY;
		private float m_RotateSpeed;
		private bool m_RotateDecrease;
		private bool m_IsRotatedByDrag;
		private float m_RotateSelfDecreaseSpd = 8;
		private bool m_RotateSelf = true;
		private float m_RotateBySelfInterval = 2f;
		private float m_RotateBySelfTime = 2f;
		private float m_RotateBySelfSpeed = -0.03f;

		public float RotateSpeed {
			get
			{
				return m_RotateSpeed;
			}
			set
			{
				m_RotateSpeed = value;
			}
		}

		protected override void Awake()
		{
			Debug.Log("World controller awake called");
			base.Awake();
			S = this;
			InstantiateBody();
		}

		private void InstantiateBody()
		{
		}

		protected override void Init()
        {
			m_WorldData = new WorldData(this);
			m_WorldView = GetComponent<WorldView>();

			if (m_GravityAttractor == null)
			{
				m_GravityAttractor = GetComponent<GravityAttractor>();
			}

			TMonoSingleton<HarborMgr>.S.Init();
			TMonoSingleton<PathMgr>.S.Init();
        }

		private void Start()
		{
			InitGravityBodies();
		}

		// Update is called once per frame
		void Update()
		{
			if (m_RotateToTargetQuaternion)
			{
				// A factor of 10 * deltaTime is about 0.17 at 60 fps; the turn ends within 0.1
				// degrees of the target, after which drag rotation is accepted again.
				transform.rotation = Quaternion.Slerp(transform.rotation, m_RotateTargetQuaternion, 10 * Time.deltaTime);
				if (Quaternion.Angle(transform.rotation,m_RotateTargetQuaternion)<0.1f)
				{
					m_RotateToTargetQuaternion = false;
				}
			}

			HandleRotateSelfWhenSwipe();
		}

		private void HandleRotateSelfWhenSwipe()
		{
			if (m_RotateDecrease)
			{
				// Each frame of decay turns by the last swipe direction times the speed, then
				// lowers the speed by the step from GetDecreaseSpdValue; once speed is 0 or below,
				// decay ends and m_RotateSelfDecreaseSpd returns to 8.
				if (m_RotateSpeed > 0)
				{
					m_RotateSelfDecreaseSpd -= 2 * Time.deltaTime;
					m_RotateSelfDecreaseSpd = Mathf.Clamp(m_RotateSelfDecreaseSpd, 0, 8);

					m_WorldView.Rotate(m_RotateX * m_RotateSpeed, m_RotateY * m_RotateSpeed);
					var decreaseSpd = GetDecreaseSpdValue();
					m_RotateSpeed -= decreaseSpd;
				}
				else
				{
					m_RotateDecrease = false;
					m_RotateSelfDecreaseSpd = 8;
				}
			}
		}

		/// <summary>
		/// The step is applied per frame, not per second. Example: from 22.5 the speed drops by 2
		/// until it reaches 8.5, then by 0.8 down to 4.5, then by 0.1 until it reaches 0 or below.
		/// </summary>
		private float GetDecreaseSpdValue()
		{
			float decreaseSpd = 0;
			if (m_RotateSpeed > 300)
			{
				decreaseSpd = 8;
			}
			else if (m_RotateSpeed > 100)
			{
				decreaseSpd = 4;
			}
			else if (m_RotateSpeed >10)
			{
				decreaseSpd = 2;
			}
			else if (m_RotateSpeed >5)
			{
				decreaseSpd = .8f;
			}
			else
			{
				decreaseSpd = 0.1f;
			}

			return decreaseSpd;
		}

		private void InitGravityBodies()
		{
			//first spawn the ship if have.		
			var bodyList = TSingleton<WorldLoader>.S.SpawnGravityBodiesInWorld();

			foreach (var b in bodyList)
			{
				GravityAttractor.AddGravityBody(b);
			}
		}

        protected override void SetInterestEvent()
        {
			m_InterestEvents = new int[] { EventId.OnSpawnShip, EventId.RemoveShipEvent, EventId.OnRotateShip };
		}

        public override void HandleEvent(int eventId, params object[] param)
        {
            base.HandleEvent(eventId, param);

			if (eventId.Equals(EventId.OnSpawnShip))
			{
				// Parameters are the ship id, the ship uid and the spawn direction, in that order.
				var shipId =  (int)param[0];
				var shipUid = (int)param[1];
				var dir = (Vector3)param[2];
				TSingleton<WorldLoader>.S.SpawnShip(shipId, shipUid,dir);
			}
			else if(eventId.Equals(EventId.RemoveShipEvent))
			{
				var funcIndex = (int)param[0];
				// The uid comes from param[1]; an unknown uid does nothing here beyond the logging
				// inside GetShip.
				var shipUid = (int)param[1];
				var ship = TMonoSingleton<ShipsMgr>.S.GetShip(shipUid);
				if (ship!=null)
				{
					// The ship leaves ShipsMgr and the attractor before the pool takes it back.
					TMonoSingleton<ShipsMgr>.S.RemoveShip(ship);
					var body = ship.GetComponent<GravityBody>();
					GravityAttractor.RemoveGravityBody(body);
					TMonoSingleton<GameObjectPoolMgr>.S.Recycle(ship.gameObject);
				}
			}
			else if (eventId.Equals(EventId.OnRotateShip))
			{
				Log.i("-------------receive OnRotateShip msg");
				var targetPos = (Vector3)param[0];
				var mainCameraPos = Camera.main.transform.position - GetWorldCenterPos();
				var shipPos = targetPos - GetWorldCenterPos();
                {
					//使用Quaternion中提供的方法直接在A，B两向量之间做插值
					m_RotateTargetQuaternion = Quaternion.FromToRotation(shipPos, mainCameraPos) * transform.rotation;
					m_RotateToTargetQuaternion = true;
				}
			}
		}

		public void Rotate(float x, float y, float speed)
		{
			if (m_RotateToTargetQuaternion)
			{
				return;
			}

			// Swipe speed is scaled by 4.5 and stored along with the direction, so a later decay
			// continues from this speed.
			speed *= 4.5f;
			m_WorldView.Rotate(x * speed, y * speed);
			m_RotateX = x;
			m_RotateY = y;
			m_RotateSpeed = speed;
			m_IsRotatedByDrag = true;
			m_RotateBySelfTime = 0;
		}

		private void RotateBySelf()
		{
			transform.Rotate(0, m_RotateBySelfSpeed, 0, Space.World);
		}

		public void StartRotateDecrease()
		{
			m_IsRotatedByDrag = false;
			m_RotateDecrease = true;
		}

		#region ShipRelated
		public float GetWorldRadius()
        {
			return m_WorldData.WorldRadius;
        }

		public Vector3 GetWorldCenterPos()
        {
			return transform.position;
        }
        #endregion
    }
}
