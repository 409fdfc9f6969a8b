using UnityEngine;
using System.Collections;

namespace Zalmera{
	
	public class WaterLevel : MonoBehaviour
	{
		public bool waterCannonOn;					// переменная на проверку, необходимая для ограничения между дренажом с пушкой и шлангом 
		public bool waterPipeOn;					// переменная на проверку, необходимая для ограничения между дренажом с пушкой и шлангом 
		public WaterCanon wC;						// ссылка на класс пушки
		public LimitingTheHose wP;					// ссылка на класс шланга
		public AudioClip sound1;					// звук бурления воды
		public WaterLever wLr;						// ссылка на класс рычага пополнения воды
		private bool isCalled;						// переменная на проверку, необходимая для принятия моментов когда можно и нельзя проигрывать звук бурления воды
		private AudioController ac1;
		private Coroutine draining, filling;
		public bool isThereWater = true;			// переменная на проверку, необходимая для ограничения между дренажом с пушкой и шлангом 

		private void Start()
		{
			// Создает полный класс с функционалом воспроизведения звуков при драге, кликах и прочих функций
			if(sound1)
			{
				ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1f, true, transform, true);
				ac1.Play();
				ac1.Mute = true;
			}

		}

		/// <summary>
		/// Метод, который стартует карутину забора воды
		/// </summary>
		public void DrainingWater()
		{
			if (draining != null) StopCoroutine(draining);
			draining = StartCoroutine(StartDraining(0.002f)); // в параметрах задержка между шагами убавления воды
		}

		/// <summary>
		/// Метод, который стартует карутину заполнения танка
		/// </summary>
		public void FillTank()
		{
			filling = StartCoroutine(FillUpWaterTank());
		}

		/// <summary>
		/// Метод, который останавливает забор воды, если пушка и шланг выключены и вода есть
		/// </summary>
		public void StopDraining()
		{
			if ( waterCannonOn || waterPipeOn  || !isThereWater ){			// ... если любой из этих параметров true, карутина продолжает работать
				return;
			}
			if (draining != null) StopCoroutine(draining);
		}

		/// <summary>
		/// карутина, котоаря отвечает за логику съедания полоски с водой, когда используется пушка и шланг
		/// </summary>
		private IEnumerator StartDraining(float waitTime)
		{
			waitTime = waterPipeOn && !waterCannonOn ? 0.002f : waitTime;																// задержка, когда работает только шланг
			waitTime = !waterPipeOn && waterCannonOn ? 0.003f : waitTime;																// задержка, когда работает только пушка
			waitTime = waterPipeOn && waterCannonOn ? 0.005f : waitTime;																// задержка, когда работают шланг и пушка

			yield return new WaitForSeconds(waitTime); 																					// задерживает карутину на waitTime сек

			if(transform.localScale.y > 0.02f)																							// если уровень воды выше 0.02
			{
				transform.localScale -= new Vector3(0f, 0.001f, 0);	 																	// уровень воды убавляется на 0.001 на координатной плоскости Y
				draining = StartCoroutine(StartDraining(waitTime));	 																	// карутина again
			}else {																														// если уровень воды аолжен быть равен 0
				wP.GetComponentInChildren<ParticleSystem>().Stop();  																	// останавливает эффект шланга
				if (wP.ac2 != null) wP.ac2.Mute = true;																					// отключает звук шланга
				wC.NoWater();																											// останавливает эффект струи из пушки

				StopCoroutine(draining);																								// стопаем карутину забора воды
				isThereWater = false;																									// ставим false: воды в танке нет
			}
		}

		/// <summary>
		/// метод, который добавляет воду в танк
		/// </summary>
		private IEnumerator FillUpWaterTank()
		{
			yield return new WaitForSeconds(1f);																						// задерживает карутину на 1 сек
			if(transform.localScale.y < 1.15f)																							// если уровень воды ниже 1.15
			{
				if(!isCalled)																											// условие, которое проверяет, играет ли эффект бурления воды
				{
					isCalled = true;																									// если уровень воды меньше 1.15 , то ставим чек в бокс условия воспроизведения звука
					if (ac1 != null) ac1.Mute = false;																				// включает звук бурления воды
				}
				transform.localScale += new Vector3(0f, 0.1f, 0);	 																	// каждый раз, слой с водой приподнимаеться на 0.1 на передней оси У
				filling = StartCoroutine(FillUpWaterTank());			 																	// запустить карутину with recursion
			}else															 															// иначе, если уровень воды больше 1.15...
			{
				isCalled = false;																										// выключить условие воспроизведения звука бурления воды
				if (ac1 != null) ac1.Mute = true;																						// бурление воды, ставим переменную на Mute true
				wLr.GetComponent<Animator>().Play("Close");																				// закрываем анимацией вентиль 
				StopCoroutine(filling);																									// стопаем корутину заполнения
				isThereWater = true;																									// ставим true: вода в танке есть
			}
		}
	}
}
