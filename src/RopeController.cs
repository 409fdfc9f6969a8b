using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class RopeController : MonoBehaviour
{
	[HideInInspector]
	public List<Vector3> lines;     // лист для крайник точек
	public float ysin;				// влияние синуса по высоте угла
	public float xcos;				// влияние косинуса по ширине угла
	public float ampx;				// амплитуда синуса/косинуса по оси абсцисс
	public float ampy;				// амплитуда синуса/косинуса по оси ординат
	public float linenum = 50f;				// кол-во точек
	public float minPoint;			// минимальный пункт к которому тяготеет шланг
	public LineRenderer line;		// линиии трубы
	public string layerName;		// имя слоя сортировки линий
	public int layerOrder;			// порядковый номер слоя сортировки линий
	public GameObject end;			// конечная точка

	private Vector3 startpos;		// начальная точка
	private float step;				// кол-во точек, которое отображаються

	public Vector3 MinPoint			// минимальная точка
	{ 
		get
		{ 
			return new Vector3 (transform.position.x , transform.position.y + minPoint);
		}
	}

	#region main methods
	private void Awake()
	{
		StartUp();
	}

	public void StartUp()
	{
		startpos = transform.position;
		lines = new List<Vector3>();
		step = 1f / linenum;
		line.SetVertexCount(((int)linenum) + 3);
		line.sortingLayerName = layerName;
		line.sortingOrder = layerOrder;

	}
	#endregion
	#region Convert
	public Vector2 ToVector2(Vector3 vec){
		return new Vector2(vec.x,vec.y);
	}

	public Vector3 ToVector3(Vector2 vec){
		return new Vector3(vec.x,vec.y,0);
	}
	#endregion
	/// <summary>
	/// перемещает начальную и конечную точки шланга
	/// </summary>
	public void MoveRope(Vector3 endpos)
	{
		endpos -= startpos;
	//магические переменные, которые в совокупности дают нужный эффект
		int num = 0;
		float ampk = 5;
		float upk = 1f;
		float k = 1;
		lines.Clear();
		lines.Add(new Vector2(0,0));

		Vector3 g = end.transform.position;

		float distance = Mathf.Abs(Vector3.Distance(startpos,g));
		if(distance == 0)
		{
			distance = 0.01f;
		}

		float amp = ampy / (distance * 0.20f);

		if(Mathf.Abs(amp) > 3f)
		{
			amp = 3f;
		}

		float isin = ysin * (distance / 10f);
		if(isin < ysin)
		{
			isin = ysin;	
		}
		
		Vector3 tmppos = endpos / 2;

		//перемещение точки N1
		distance = Mathf.Clamp(distance,2.1f,3.1f);		//2.1 - 3.1

		tmppos += new Vector3(0,-distance);
		if(tmppos.y <= minPoint)
		{
			tmppos.y  = minPoint;
		}
		lines.Add(tmppos);
		//перемещение точки N2
		lines.Add(endpos);

		Vector3[] Lines = lines.ToArray(); 

		BezierPath BP = new BezierPath();
		BP.Interpolate(lines, 0.25f);
		List<Vector3> list = BP.GetDrawingPoints2();

		line.SetVertexCount(list.Count);
		line.SetPositions(list.ToArray());
	}
	private void OnDrawGizmos()
	{

		Gizmos.color = Color.red;
		Gizmos.DrawSphere(MinPoint , 0.1f);
		Gizmos.color = Color.blue;
		foreach(Vector3 A in lines)
		{
			Gizmos.DrawSphere(A + startpos , 0.1f);
		}
	}

}
