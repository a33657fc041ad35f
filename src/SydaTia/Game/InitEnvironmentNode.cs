/*
 * A start-up step that does all its setup inside OnBegin and marks itself finished there.
 */
using System;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
	public class InitEnvironmentNode : ExecuteNode
	{
		public override void OnBegin()
		{
			Log.i("ExecuteNode:" + GetType().Name);
			TMonoSingleton<ResMgr>.S.InitResMgr();
			AppConfig.S.InitAppConfig();
			// The cast keeps only the low 32 bits of the tick count, so the seed changes from run
			// to run.
			RandomHelper.seed = (int)DateTime.Now.Ticks;
			isFinish = true;
		}
	}
}
