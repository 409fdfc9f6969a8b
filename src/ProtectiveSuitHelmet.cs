using UnityEngine;

namespace Zalmera{
	public class ProtectiveSuitHelmet : MonoBehaviour
	{
		public Sprite kidHelm;						// спрайт детского противогаза
		public AudioClip sound1;					// звук при надевании
		private PickController pc;					// ссылка на компонент методов взаимодействия
		private Sprite adultHelm;					// спрайт взрослого противогаза
		private CharController currentChar;			// текущий persona c которым идет взаимодействие
		private AudioController ac1;
	
		#region main methods
		private void Start()
		{
			pc = GetComponent<PickController>();
			adultHelm = pc.MainSprite.sprite;			// присваивает значение противогаза взрослого 

			pc.OnMouseDown += HandleMouseDown;				// подписывает события на методы
			pc.OnWasAccepted += HandleWasAccepted;
			pc.OnWasRemoved += HandleWasRemoved;
			pc.OnWasDiscarded += HandleWasRemoved;

			if(sound1)	// Создает полный класс с функционалом воспроизведения звуков при драге, кликах и прочих функций
			ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1f, false, transform, true);


		}
		#endregion

		#region event handlers

		/// <summary>
		/// Метод, который вызывается когда противогаз берется в руки
		/// </summary>
		private void HandleMouseDown()
		{
			currentChar = null;							// обнуляет текущую персону
			pc.MainSprite.sprite = adultHelm;			// заменяет спрайт на взрослый
			transform.localScale = Vector3.one;			// обнуляет размер противогаза
			transform.localEulerAngles = Vector3.zero;	// обнуляет поворот противогаза
		}

		/// <summary>
		/// Метод, который вызывается когда противогаз принят контреллером
		/// </summary>
		private void HandleWasAccepted(Container con)
		{
			// условия, при которых надеваеться противогаз 
			if(con.tagName == TagName.CharMask) 
			{	
				currentChar = con.GetComponentInParent<CharController>();							// присваивает текущую персону
				if (ac1 != null) ac1.Play();
				if(!currentChar.Hat.container.IsEmpty)												// сбрасываем шапку, если она на перонаже
				{
					currentChar.Hat.container.Discard(currentChar.Hat.container.GetComponentInChildren<PickController>());
				}
				if(!currentChar.isDummy)															// если персонаж не кукла выполняем дальнейшие движения
				{
					currentChar.Mouth.container.DoNotAcceptAnything = true;							// блокируем рот
					currentChar.GetComponentInChildren<FaceOnChar>().GetComponent<Container>().DoNotAcceptAnything = true; // блокируем лицо
					if(currentChar.CharType == CharController.CharacterType.DAD || currentChar.CharType == CharController.CharacterType.MOM)
					{	// если это взрослый персонаж, то ставим размер и позицию, как на рисунке 
						transform.localPosition = new Vector3 (0f, 0.23f, 0f);
						transform.localScale = Vector3.one;
					}
					else if(currentChar.CharType == CharController.CharacterType.TEENBOY || currentChar.CharType == CharController.CharacterType.TEENGIRL)
					{	// если это подросток, то ставим размер и позицию, как на рисунке 
						transform.localScale = new Vector3(0.9f,0.9f, 1f);
						transform.localPosition = new Vector3( 0f, 0.22f,0f);
					}
					else if(currentChar.CharType == CharController.CharacterType.BOY || currentChar.CharType == CharController.CharacterType.GIRL)
					{	// если это ребенок, то ставим спрайт противогаза для детей и позицию, как на рисунке 
						pc.MainSprite.sprite = kidHelm;
						transform.localScale = Vector3.one;
						transform.localPosition = new Vector3( 0f, 0.36f,0f);
					}

					currentChar.Hair.container.GetComponentInChildren<SpriteRenderer>().enabled = false;			//отключаем волосы
					transform.localEulerAngles = Vector3.zero;														//убираем поворот
				}
			}

			if((con.tagName == TagName.CharHandL || con.tagName == TagName.CharHandR) && con.GetComponentInParent<CharController>() != null)							// если противогаз принят в руку персонажа, меняем размер
			{		
				currentChar = con.GetComponentInParent<CharController>();										// присваиваем текущую персону
				if(currentChar.CharType == CharController.CharacterType.TEENBOY || currentChar.CharType == CharController.CharacterType.TEENGIRL)  // если это подросток, меняем размер на 0.7
				{
					
					transform.localScale = new Vector3 (0.7f,0.7f, 1f);
				}
				else if(currentChar.CharType == CharController.CharacterType.BOY || currentChar.CharType == CharController.CharacterType.GIRL) // если это ребенок, меняем размер на 0.67
				{
					
					transform.localScale = new Vector3 (0.67f,0.67f, 1f);
				}
			}
		}

		/// <summary>
		/// Метод, который вызывается когда противогаз снят контроллером
		/// </summary>
		private void HandleWasRemoved(Container con)	// этот метод пытается восстановить состояния всех объектов взаимодействия после снятия противогаза
		{
			if(con.tagName == TagName.CharMask)				// убеждаеться что это действительно противогаз
			{
				if(!currentChar.isDummy)							// если персонаж живой
				{
					if(currentChar.Outfit.container.GetComponentInChildren<Bandage>() == null)	// если у него нет бинта на голове
					{
					currentChar.Hair.container.GetComponentInChildren<SpriteRenderer>().enabled = true;	// включить волосы обратно
					}
					con.GetComponentInParent<CharController>().Mouth.container.DoNotAcceptAnything = false;		// разблокировать рот
					currentChar.GetComponentInChildren<FaceOnChar>().GetComponent<Container>().DoNotAcceptAnything = false; // разблокировать лицо
				}
				currentChar = null;												// обнуляем текущую персону
			}
			transform.localScale = Vector3.one;										// возвращаем нормальный размер
		}
		#endregion
	}
}
