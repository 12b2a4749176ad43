/*
 * Serializable data pairing a path type with a list of points; the list starts out empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
namespace Game
{
	[Serializable]
	public class EnemyPath
	{
		public EnemyPathType pathType;
		public List<EnemyPathPoint> points = new List<EnemyPathPoint> ();
	}
}
