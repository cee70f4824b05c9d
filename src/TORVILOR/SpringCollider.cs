/*
 * Serializable sphere, a radius around a transform's position, that can draw itself as gizmos.
 */
using System;
using UnityEngine;

namespace TORVILOR
{
	[Serializable]
	public class SpringCollider
	{
		public float Radius = 0.5f;

		public Transform transform;

		public void DrawDebug()
		{
			// Nothing is drawn while no transform is assigned.
			if (this.transform)
			{
				Gizmos.color = Color.green;
				Gizmos.DrawSphere(this.transform.position, this.Radius);
				Gizmos.DrawWireSphere(this.transform.position, this.Radius);
			}
		}
	}
}
