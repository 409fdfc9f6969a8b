using UnityEngine;

namespace Zalmera{
	public class WaterLever : MonoBehaviour
	{
		public WaterLevel wL;					// ссылка на класс watter level
		public WaterCanon wC;					// ссылка на класс watter canon
		public LimitingTheHose wP;				// ссылка на класс limiting the hose
		private PickController pc;				// ссылка на компонент методов взаимодействия
		public Animator Anim;					// ссылка на Аниматор вентиля 
		public string AnimatinName1;			// название анимации при открытии вентиля
		public string AnimatinName2;			// название анимации при закрытии вентиля


		private void Start()
		{
			pc = GetComponent<PickController>();
			if(Anim == null)
			{
				Anim = GetComponent<Animator>();  // берет компонент из объекта, у которого написан этот класс (это костыль для связи скрипта и анимации)
			}
			pc.OnMouseDown += HandleMouseDown;	// подписывает события на методы
		
		}

		/// <summary>
		/// метод, которые вызывается когда берется в руки вентиль
		/// </summary>
		private void HandleMouseDown()
		{

			if(wL.transform.localScale.y <= 0.02f)				// если уровень воды меньше 0.02... (граница нижней точки воды)
				{
					Anim.Play(AnimatinName1);					// рычаг воспроизводит анимацию открыти..  
					wL.FillTank();								// запускает карутину заполнения воды.
				}
		}
	
	}
}
