using UnityEngine;
using System.Collections;

namespace Zalmera{
	
	public class WaterCanon : MonoBehaviour
	{
		public WaterLevel wL;							// ссылка на класс уровня воды в танке
		public ParticleSystem ps;						// ссылка на частицы, которые рисуют эффект из сопла пожарной машины
		public SpriteRenderer canonOff;					// спрайт выключенного сопла
		public SpriteRenderer canonOn;					// спрайт включенного сопла
		public AudioClip sound1;						// звук работающей пушки

		private float currentMousePosX;					// ссылка на координати X мышки на экране 
		private PickController pc;						// ссылка на компонент методов взаимодействия
		public bool isCalled;							// переменная, котрая проверяет, был ли сбит тумблер
		private AudioController ac1;					// ссылка на компонент контроля звука

		private void Start()							// Обязательный метод MonoBehaviour, который вызывается при старте игры или при создании префаба.
		{
			pc = GetComponent<PickController>();
			pc.OnMouseDown += HandleMouseDown; 			// подписывает события на методы
			pc.OnMouseDrag += HandleDrag;				// подписывает события на методы
			// Создает полный класс с функционалом воспроизведения звуков при драге, кликах и прочих функций
			if(sound1)
			{
				ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1f, true, transform, true);
				ac1.Play();
				ac1.Mute = true;
			}
		}

		/// <summary>
		/// Метод, который вызывается когда кран берется в руки
		/// </summary>
		public void HandleMouseDown()
		{
			currentMousePosX = InputManager.Instance.GetMousePosition.x;				// запоминает координату X мыши
		}

		/// <summary>
		/// Метод, который вызывается когда кран движеться 
		/// </summary>
		private void HandleDrag()		// отвечает за вращение рычага
		{
			//Поворачивает сопло вслед за мышью и меняет скорость и гравитацию частиц
			if(currentMousePosX - InputManager.Instance.GetMousePosition.x > 0f)
			{
				transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, Mathf.Clamp(transform.localEulerAngles.z + 7f, 0f, 90f));
				currentMousePosX = InputManager.Instance.GetMousePosition.x;
				ps.startSpeed = Mathf.Clamp(ps.startSpeed + 0.5f, 8f, 15f);
				ps.gravityModifier = Mathf.Clamp(ps.gravityModifier - 0.05f , 0.2f, 1f);
				
				
			}
			else if(currentMousePosX - InputManager.Instance.GetMousePosition.x < 0f)
			{
				transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, Mathf.Clamp(transform.localEulerAngles.z - 7f, 0f, 90f));
				currentMousePosX = InputManager.Instance.GetMousePosition.x;
				ps.startSpeed = Mathf.Clamp(ps.startSpeed - 0.5f, 8f, 15f);
				ps.gravityModifier = Mathf.Clamp(ps.gravityModifier + 0.05f , 0.2f, 1f);
				
			}
			//Дает работу, если уровень воды не равен к нулю
			if(wL.isThereWater)
			{	// если угол кран более 5 градусов и пушка не обрабатывалась
				if(transform.localEulerAngles.z > 5f && !isCalled)
				{	// если уровень воды выше 0.1
					if(wL.transform.localScale.y >= 0.1f)
					{
						canonOn.enabled = true;		// показать спрайт включенного сопла
						canonOff.enabled = false;	// скрыть спрайт выключенного сопла
						ps.Play();					// запустить струю
						if (ac1 != null) ac1.Mute = false;
						wL.waterCannonOn = true;	// отметить, что пушка включена
						wL.DrainingWater();			// запустить расход воды из танка
						isCalled = true;
						return;
					}
				}
				//  если угол меньше 5 градусов и пушка была обработанна
				if(transform.localEulerAngles.z < 5f && isCalled)
				{
					NoWater();					// пушку выключаем
				}
			}

		}

		/// <summary>
		/// метод, которые анимирует рычаг из нулевого положения в 90 градусов
		/// </summary>
		private IEnumerator LeverAnimationUp()
		{
			Vector3 start = new Vector3(0,0,0);						// стартовая позиция угла рычага 
			Vector3 endPos = new Vector3(0,0,90);					// конечная позиция угла рычага 
			float endTime = Time.time + 1f;							

			GetComponent<BoxCollider2D>().enabled = false;			// отключает коллайдер объекта \ рычага
			while(endTime > Time.time)
			{
				transform.localEulerAngles = Vector3.Lerp(start, endPos, 1f - (endTime - Time.time));
				yield return null;
			}
			GetComponent<BoxCollider2D>().enabled = true;
		
		}
		/// <summary>
		/// метод, которые анимирует рычаг обратно в нулевое положение
		/// </summary>
		private IEnumerator LeverAnimationDown()
		{
			Vector3 start = new Vector3(0,0,90);						// стартовая позиция угла рычага 
			Vector3 endPos = new Vector3(0,0,0);						// конечная позиция угла рычага 
			float endTime = Time.time + 1f;

			GetComponent<BoxCollider2D>().enabled = false;				// отключает коллайдер объекта \ рычага

			while(endTime > Time.time)
			{
				transform.localEulerAngles = Vector3.Lerp(start, endPos, 1f - (endTime - Time.time));
				yield return null;
			}
			GetComponent<BoxCollider2D>().enabled = true;

		}

		/// <summary>
		/// метод, который выключает струю из пушки
		/// </summary>
		public void NoWater()
		{
			canonOn.enabled = false;					// скрывает спрайт включенного сопла
			canonOff.enabled = true;					// показывает спрайт выключенного сопла
			ps.Stop();									// выключает пушку
			if (ac1 != null) ac1.Mute = true;
			wL.waterCannonOn = false;					// отмечает, что пушка выключена
			wL.StopDraining();							// останавливает расход воды
			isCalled = false;							// ставит переменную isCalled в положение false
		}
	}
}
