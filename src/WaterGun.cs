using UnityEngine;

namespace Zalmera{
	public class WaterGun : MonoBehaviour
	{
		public LayerMask layerMask;					// поле , которое отвечает за слои ,с которыми взаимодействует пушка
		private PickController pc;					// ссылка на компонент методов взаимодействия
		private ParticleSystem ps;					// ссылка на частицы, которые эмулируют бурление воды
		private bool alreadyCalled;					// допольнительная переменная, проверяющая, была ли запущена пушка 
		public AudioClip sound1;					// звук нажатия на кнопку включения воды 
		public AudioClip sound2;					// звук отметания кнопки включения воды
		public AudioClip sound3;					// звук бурления воды
		private AudioController ac1;
		private AudioController ac2;
		private AudioController ac3;

		private void Start()
		{
			pc = GetComponent<PickController>();
			ps = GetComponentInChildren<ParticleSystem>();
			
			pc.OnMouseDown += HandleMouseDown;			// подписывает события на методы
			pc.OnMouseDrag += HandleMouseDrag;
			pc.OnMouseUp += HandleMouseUp;
			pc.OnWasAccepted += HandleWasAccepted;

			// Создает полный класс с функционалом воспроизведения звуков при драге, кликах и прочих функций
			if(sound1 && sound2 && sound3)
			{
				ac1 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound1 ? sound1.name : "no sound", 1f, false, transform, true);
				ac2 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound2 ? sound2.name : "no sound", 1f, false, transform, true);
				ac3 = SoundManager.Instance.Init(SoundManager.SoundType.Effect, sound3 ? sound3.name : "no sound", 1f, true, transform, true);

				ac3.Play();
				ac3.Mute = true;
			}

		}
		/// <summary>
		/// сбрасывает масштаб пушки, когда её берут в руки
		/// </summary>
		private void HandleMouseDown()				// метод , взятия объекта пушки в рука 
		{
			transform.localScale = Vector3.one;		// сбрасывает масштаб пушки
		}

		/// <summary>
		/// обнуляет некоторые позиции, когда пушка отбрасывается
		/// </summary>
		private void HandleMouseUp()						// метод , который обрабатывает сбрасывание пушки
		{
			
			ps.Stop();									// выключает частицы
			alreadyCalled = false;					// обнуляет переменные 
			if (ac3 != null) ac3.Mute = true;
		}

		/// <summary>
		/// отвечает за изменение положения, когда пушку принимает рука персонажа или контейнер
		/// </summary>
		private void HandleWasAccepted(Container con)		// метод ,который проверяет, куда принята пушка, и соотвественно меняет позицию
		{
            if (con.tagName == TagName.CharHandR)
            {
                transform.localPosition = new Vector3(-0.8f, 0f, 0f);
            }
            else if (con.tagName == TagName.CharHandL)
            {
                transform.localScale = new Vector3(-1f, 1f, 1f);
                transform.localPosition = new Vector3(0.8f, 0f, 0f);
            }
			ps.Pause();									// приостанавливает эффект воды
			ps.Clear();									// выключает визуальный эффект воды
			alreadyCalled = false;						// обнуляет переменные 
			if (ac3 != null) ac3.Mute = true;			// звук отключается
		}

		/// <summary>
		/// метод ,который проверяет взаимодействие пушки с пожарной машиной
		/// </summary>
		private void HandleMouseDrag()			// рассчитывает коллайдер под пушкой, чтобы создать эффект взаимодействия
		{

            RaycastHit2D[] rch2d = Physics2D.RaycastAll(transform.position, -Vector2.up, 0, layerMask); // коллайдор
			FireAmbulanceTruck fA = null;			// переменная , хранящий компонент объекта пожарной машины

			foreach(RaycastHit2D rch in rch2d)		// цикл, который ищет компонент объекта машины внутри коллайдера
			{
	
                    if (rch.transform.GetComponent<FireAmbulanceTruck>() != null)		// если компонент объекта машины найден
                    {
                        fA = rch.transform.GetComponent<FireAmbulanceTruck>();
                        break;
                    }
			}
			if(fA != null)					// если объект пожарной машины не равен нулю
			{
				if(!alreadyCalled)		    // если переменная не была обработанна
				{
					alreadyCalled = true;	// обработать переменную и присвоить положение true
					ps.Play();				// включить пушку
					if (ac1 != null) ac1.Play();	// воспроизвести условный звук нажатия
					if (ac3 != null) ac3.Mute = false;	// включить бурление воды
				}
			}else 							// если объект пожарной машины равен нулю
			{
				ps.Stop();					// выключить пушку
				if(alreadyCalled)			// если пушка была запущена
				{
					if (ac2 != null) ac2.Play();	// воспроизвести условный звук выключения и вытаскивания пушки
				}

				alreadyCalled = false;		// обнулить переменную
				if (ac3 != null) ac3.Mute = true;	// отключить бурление воды
			}
		}
	}
}
