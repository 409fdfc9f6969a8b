using UnityEngine;
using System.Collections;

namespace Zalmera
{
	public class Thermometer : MonoBehaviour
	{
		public AudioClip audio;							// звук меорения
		public Sprite[] spriteStages;					//массив спрайтов для процесса измерения температуры
		public LayerMask rayCastFilter;					//поле, которое отвечает за слои под термометром

		private PickController pc;						// ссылка на компонент методов взаимодействия
		private AudioController ac;						// ссылка на компонент контроля звука
		private Coroutine defaultState;
		private Container currMouth;					// ссылка на текущий контейнер

		private void Start()
		{
			pc = GetComponent<PickController>();		
			pc.OnWasAccepted += HandleWasAccepted;	// подписываем события на соответствующие методы
			pc.OnMouseDown += HandleMouseDown;
			pc.OnMouseUp += HandleMouseUp;
			pc.OnWasDiscarded += HandleWasDiscarded;
			pc.OnMouseDrag += HandleDrag;

			// смещает коллайдер термометра по оси Y
			GetComponent<PolygonCollider2D>().offset = new Vector2(GetComponent<PolygonCollider2D>().offset.x, -0.13f);

			ac = SoundManager.Instance.Init(SoundManager.SoundType.Effect, audio ? audio.name : "No audio", 1f, false, transform, true);	// Создает полный класс с функционалом воспроизведения звуков при драге, кликах и прочих функций
		}

		/// <summary>
		/// метод, который вызывается после драга ,когда объект взаимодействует с окружающими объектами
		/// </summary>
		private void HandleDrag()
		{
			// ищет коллайдеры под объектом
			RaycastHit2D[] rch2d = Physics2D.RaycastAll(transform.position, -Vector2.up, 0, rayCastFilter);	
			currMouth = null;																				// очищает поле от предыдущих значени
			foreach(RaycastHit2D rch in rch2d)																//запускает циклически провеку каждого коллайдера отдельно
			{
				if(rch.transform != null && rch.transform.GetComponent<Container>() != null && rch.transform.GetComponent<Container>().tagName == TagName.CharMouth && !rch.transform.GetComponent<Container>().DoNotAcceptAnything)	// условия: у объекта есть компонент контейнера, тег контейнера - рот персонажа, контейнер открыт для объектов
				{
					currMouth = rch.transform.GetComponent<Container>();				// присваивает значение объекта текущему контейнеру
					break;
				}
			}

			if(currMouth != null) // если текущий рот != null
			{


				if(currMouth.GetComponentInParent<CharController>() != null && currMouth.GetComponentInParent<CharController>().CurrentStance == CharController.StanceTypes.SLEEPING)	// условия, при котором персонаж спит
				{
					pc.transform.localEulerAngles = new Vector3(0,0,-127);			// задается положение термометра для лежачих персонажей
					if(currMouth.GetComponentInParent<CharController>().CharType == CharController.CharacterType.DAD || currMouth.GetComponentInParent<CharController>().CharType == CharController.CharacterType.MOM) 
					{
						transform.position = currMouth.transform.position + new Vector3(-0.11f, -0.53f, -0.01f); // задать местоположение для взрослого персонажа
					}
					else if(currMouth.GetComponentInParent<CharController>().CharType == CharController.CharacterType.BOY || currMouth.GetComponentInParent<CharController>().CharType == CharController.CharacterType.GIRL ) 
					{
						transform.position = currMouth.transform.position + new Vector3(-0.17f, -0.55f, -0.01f); // задать местоположение для детского персонажа
					}
					else if(currMouth.GetComponentInParent<CharController>().CharType == CharController.CharacterType.TEENBOY || currMouth.GetComponentInParent<CharController>().CharType == CharController.CharacterType.TEENGIRL) 
					{
						transform.position = currMouth.transform.position + new Vector3(-0.11f, -0.58f, -0.01f); // задать местоположение для подросткового персонажа
					}
				}
				
				if(currMouth.GetComponentInParent<CharController>() != null && currMouth.tagName == TagName.CharMouth) // условия, при котором персонаж сидит или стоит
				{
					if(currMouth.GetComponentInParent<CharController>().CurrentStance == CharController.StanceTypes.STANDING || currMouth.GetComponentInParent<CharController>().CurrentStance == CharController.StanceTypes.SITTING)
					{
						if(currMouth.GetComponentInParent<CharController>().CharType == CharController.CharacterType.BOY || currMouth.GetComponentInParent<CharController>().CharType == CharController.CharacterType.GIRL) 
						{
							transform.position = currMouth.transform.position + new Vector3(-0.41f, -0.28f, -0.01f); // задать местоположение для детского персонажа
						}
						else if(currMouth.GetComponentInParent<CharController>().CharType == CharController.CharacterType.DAD || currMouth.GetComponentInParent<CharController>().CharType == CharController.CharacterType.MOM)
						{
							if(currMouth.GetComponent<ThermometerPlace>() == null)
							{
								transform.position = currMouth.transform.position + new Vector3(-0.41f, -0.22f, -0.01f); // задать местоположение для взрослого персонажа 
							}else{
								transform.position = currMouth.transform.position + new Vector3(-0.41f, -0.3f, -0.01f); // задать местоположение для взрослого персонажа 
							}

						}
						else if(currMouth.GetComponentInParent<CharController>().CharType == CharController.CharacterType.TEENBOY || currMouth.GetComponentInParent<CharController>().CharType == CharController.CharacterType.TEENGIRL) 
						{
							transform.position = currMouth.transform.position + new Vector3(-0.41f, -0.33f, -0.01f); // задать местоположение для подросткового персонажа
						}
						pc.transform.localEulerAngles = new Vector3(0,0,-127);		// задается поворот термометра для сидящих и стоящих персонажей
					}
				}
			}else if(currMouth == null)
			{
				pc.transform.localEulerAngles = Vector3.zero;				// обнуляет поворот термометра
			}
		}

		/// <summary>
		/// событие принятия объекта контролера
		/// </summary>
		private void HandleWasAccepted(Container con)
		{
			if(con.tagName == TagName.CharMouth) 		// изменяет параметры объекта на положение объекта относительно персонажа
			{
				if(con.GetComponentInParent<CharController>().CharType == CharController.CharacterType.BOY || con.GetComponentInParent<CharController>().CharType == CharController.CharacterType.GIRL) 
				{
					con.transform.GetChild(0).localPosition = new Vector3(-0.41f, -0.28f, -0.01f);      // задать местоположение для детского персонажа
				}
				else if(con.GetComponentInParent<CharController>().CharType == CharController.CharacterType.DAD || con.GetComponentInParent<CharController>().CharType == CharController.CharacterType.MOM)
				{
					if(con.GetComponent<ThermometerPlace>() == null)
					{
						con.transform.GetChild(0).localPosition = new Vector3(-0.41f, -0.22f, -0.01f); 		// задать местоположение для взрослого персонажа	
					}else{
						con.transform.GetChild(0).localPosition = new Vector3(-0.41f, -0.3f, -0.01f); 		// задать местоположение для взрослого персонажа
					}
				}
				else if(con.GetComponentInParent<CharController>().CharType == CharController.CharacterType.TEENBOY || con.GetComponentInParent<CharController>().CharType == CharController.CharacterType.TEENGIRL) 
				{
					con.transform.GetChild(0).localPosition = new Vector3(-0.41f, -0.33f, -0.01f); 		// задать местоположение для подросткового персонажа
				}
				transform.localPosition = new Vector3(pc.transform.localPosition.x, pc.transform.localPosition.y, - 0.021f);		// задается позиция термометра 
				transform.localEulerAngles = new Vector3(0,0,-127);										// задается поворот термометра во рту
				StartCoroutine(Measure());																	// запускает измерение температуры
			}

			// положение термометра на полке скорой помощи
			if(con.tagName == TagName.AmbulanceShelf)
			{
				transform.localEulerAngles = new Vector3(0,0,90);
				transform.localPosition = new Vector3(transform.localPosition.x, 0.73f, transform.localPosition.z);
			}

			// задачем стандартный поворот объекта ,когда он принят нужными контейнорами
			if(con.tagName == TagName.CharHandL || con.tagName == TagName.CharHandR)
			{
				transform.localEulerAngles = new Vector3(0,0,0);	// изменяет параметры объекта на положение объекта в руке
			}
			if(con.tagName == TagName.ShelfItem || con.tagName == TagName.Cabinet || con.tagName == TagName.Locker)								// изменяет параметры объекта на ПМедицинские шкафы
			{
				transform.localPosition = new Vector3(transform.localPosition.x, 0.18f, transform.localPosition.z);
				transform.localEulerAngles = new Vector3(0,0,0);
			}

		}

		/// <summary>
		/// метод, который вызывается когда термометр берется в руки: останавливает измерение и возвращает спрайты к нормальному состоянию
		/// </summary>
		private void HandleMouseDown()
		{
			StopAllCoroutines();				// останавливает все остальные карутины (корутинки)
			pc.transform.localEulerAngles = new Vector3(0, 0, 0);				// обнуляет поворот термометра
			if(GetComponentInChildren<SpriteRenderer>().sprite == spriteStages[5])								//запускает назад карутину, в том случае если после взятия термометра осталось последние значение температуры 
			{
				defaultState = StartCoroutine(DefaultState());
			}
			pc.RecalculateBounds();
		}

		/// <summary>
		/// метод , которое занимаеться обнулением положения (поворота) объекта термометра 
		/// </summary>
		private void HandleMouseUp()
		{
			if(GetComponentInParent<Container>() == null)						// если объект находиться не в контейнере
			{
				pc.transform.localEulerAngles = new Vector3(0, 0, 0);			// обнуляет поворот термометра
			}
		}
		/// <summary>
		/// карута, которая меняет спрайты температуры градусника
		/// </summary>
		private IEnumerator Measure()
		{
			if (defaultState != null) StopCoroutine(defaultState);

			if(!ac.IsPlaying) ac.Play();									// запускает звук

			for(int i = 1; i < spriteStages.Length ; i++)					// запускает меняние спрайтов с задержкой у индексе температуры
			{
				GetComponentInChildren<SpriteRenderer>().sprite = spriteStages[i];
				yield return new WaitForSeconds(0.2f);
			}
		}
		/// <summary>
		/// карута, котрая меняет спрайты температуры градусника к нормальному состоянию 
		/// </summary>
		private IEnumerator DefaultState()
		{
			ac.Stop();														// останавливает звук

			for(int i = spriteStages.Length -1; i >= 0 ; i--)				// запускает меняние спрайтов с задержкой у индексе температуры	
			{
				GetComponentInChildren<SpriteRenderer>().sprite = spriteStages[i];
				yield return new WaitForSeconds(0.2f);
			}
		
		}

		/// <summary>
		/// событие что объект был сброшен (не принят нужным контроллом)
		/// </summary>
		private void HandleWasDiscarded(Container con)
		{
			StopAllCoroutines();					// останавливает все остальные карутины (корутинки)
			pc.transform.localEulerAngles = new Vector3(0, 0, 0);			// обнуляет поворот термометра
			if(GetComponentInChildren<SpriteRenderer>().sprite == spriteStages[5])											//запускает назад карутину, в том случае если после взятия термометра осталось последние значение температуры 
			{
				defaultState = StartCoroutine(DefaultState());
			}
			pc.RecalculateBounds();
		
		}
	}
}
