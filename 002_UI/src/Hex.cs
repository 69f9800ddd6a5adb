using System;
using UnityEngine;

#if !TEST
public class Hex : MonoBehaviour {
	
	public float Side;
	public float H { get; private set; }
	public float R { get; private set; }
	
	private Vector2[] points;
	
	private Vector3 lastCalcPos;
	
	public Vector2[] Points {
		get {
			if(transform.position != lastCalcPos) {
				CalculateVertices();
				lastCalcPos = new Vector3(transform.position.x, transform.position.y, transform.position.z);
			}
			return points;
		}
	}
	
	public static double DegreesToRadians(double degrees) {
		return degrees * Math.PI / 180;
	}
	
	public static double RadiansToDegrees(double radians) {
		return radians * 180 / Math.PI;
	}
	
	public static float CalculateH(float side) {
		return (float) (Math.Sin(DegreesToRadians(30)) * side);
	}
	
	public static float CalculateR(float side) {
		return (float) (Math.Cos(DegreesToRadians(30)) * side);
	}
	
	public static bool InsidePolygon(Vector2[] polygon, int N, Vector2 p)
	{
		int counter = 0;
		int i;
		double xinters;
		Vector2 p1 = polygon[0];
		
		for (i=1;i<=N;i++)
		{
			Vector2 p2 = polygon[i % N];
			
			if (p.y > Math.Min(p1.y, p2.y))
			{
				if (p.y <= Math.Max(p1.y, p2.y))
				{
					if (p.x <= Math.Max(p1.x, p2.x))
					{
						if (p1.y != p2.y) 
						{
							xinters = (p.y - p1.y) * (p2.x - p1.x) / (p2.y - p1.y) + p1.x;
							if (p1.x == p2.x || p.x <= xinters)
								counter++;
						}
					}
				}
			}
			p1 = p2;
		}
		
		if (counter % 2 == 0)
			return false;
		else
			return true;
	}
	
	private void CalculateVertices() {
		H = CalculateH(Side);
		R = CalculateR(Side);
		
		float x = transform.position.x;
		float y = transform.position.y;
		
		points = new Vector2[6];
		points[0] = new Vector2(x, y);
		points[1] = new Vector2(x + Side, y);
		points[2] = new Vector2(x + Side + H, y - R);
		points[3] = new Vector2(x + Side, y - R - R);
		points[4] = new Vector2(x, y - R - R);
		points[5] = new Vector2(x - H, y - R);
	}
}
#endif
