using UnityEngine;

namespace Zalmera{
	public class SimulateReceive : MonoBehaviour
		
	{
		public Container con;		// поле которое хранит текущий контейнер
		public PickController obj;	// поле которое хранит объект для приема
		private void Start()
		{
			if(con == null)					//если не определен контейнер
			{
				con = GetComponent<Container>();			// присваиваем компонент
			}
			if(obj != null)
			{
				Invoke("CallReceive" , 0.1f);				// запускаем метод принятия объекта на чуть попозже
			}
		}

		private void CallReceive()
		{
			con.Receive(obj);								// принимаем объект в контейнер


		}
	}
}
