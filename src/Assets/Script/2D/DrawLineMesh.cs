/*
 * Exposes one serializable grid setting, the grid line width, defaulting to 1, for the inspector.
 */
using System;
using UnityEngine;

/// 画布的背景网格（宫格）：网格线宽随画布缩放取倒数，线在屏幕上粗细不变
public class DrawLineMesh : MonoBehaviour
{
	/// 网格的设置
	[Serializable]
	public class MeshSetting
	{
		//网格线宽
		public float meshWidth = 1f;
	}

	public MeshSetting Setting = new MeshSetting();
}
