using System.Collections.Generic;
using UnityEngine;



public class BotSpawnPoint : MonoBehaviour
{
	/// <summary>
	/// Тип бота, который будет спавниться в данной точке. Существует 3 типа:
	/// 1) BotType.Animal - спавнятся наземные объекты
	/// 2) BotType.Fish - спавнятся плавующие объекты
	/// 3) BotType.Bird - спавнятся летающие объекты
	/// </summary>
	[Header("Основные параметры")]
	public BotType botType;
	/// <summary>
	/// Список летающих ботов, которые могут быть заспавлены в данной точки
	/// </summary>
	[Header("Списки префабов ботов")]
	public GameObject[] botBirds;
	/// <summary>
	/// Список наземных ботов, которые могут быть заспавлены в данной точки
	/// </summary>
	public GameObject[] botAnimals;
	/// <summary>
	/// Список плавующих ботов, которые могут быть заспавлены в данной точки
	/// </summary>
	public GameObject[] botFishes;

	/// <summary>
	/// Список ботов, уже созданных в данной точке в данное время
	/// </summary>
	[Header("Список ботов текущей точки")]
	public List<GameObject> bots;
	/// <summary>
	/// Список ботов на сцене в данное время
	/// </summary>
	public static List<GameObject> allBots;

	private Transform playerTransform;
	private Transform wtrtr;


	/// <summary>
	/// Дистанция от точки старта до текущего бота
	/// </summary>
	private float d;
	/// <summary>
	/// Ближайший к точке старта бот
	/// </summary>
	private float md;
	private float t;
	private GameObject g;
	private int rnd;

	/// <summary>
	/// Определяет максимальное возможное количество ботов на сцене в данное время
	/// </summary>
	public static int maxBotsInScene = 30;

	/// <summary>
	/// Максимальное расстояние, на котором создаётся бот через указанный период времени
	/// </summary>
	public float maxInstanceDistance = 180f;
	/// <summary>
	/// Минимальное расстояние, на котором создаётся бот через указанный период времени
	/// </summary>
	public float minInstanceDistance = 70f;
	/// <summary>
	/// Быстрота спавна ботов в заданном месте спавна
	/// </summary>
	public float timer = 3f;
	/// <summary>
	/// Процент спавна бота
	/// </summary>
	public int randomInstancePercent = 50;
	/// <summary>
	/// Максимальное количество ботов, которые одновременно могут быть созданы в данной точка
	/// </summary>
	public int maxBotsInSpawnPoint = 4;

	private void Start()
	{
		Destroy(GetComponent<MeshRenderer>());
		Destroy(GetComponent<MeshFilter>());



		if (GameObject.FindGameObjectWithTag("Player") == null)
		{
			return;
		}
		playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
		wtrtr = GameObject.Find("WaterProDaytime").transform;
		bots = new List<GameObject>();
		if (allBots == null)
		{
			allBots = new List<GameObject>();
		}
		Vector3 v2 = transform.position;
		if (v2.y < wtrtr.position.y - 1f)
		{
			botType = BotType.Fish;
		}
		t = UnityEngine.Random.Range(-3f, timer -3f);
	}

	private void Update()
	{
		if (!playerTransform)
		{
			return;
		}
		t += Time.deltaTime;

		if (t > timer)
		{
			t = 0;
			rnd = UnityEngine.Random.Range(1, 100);

			if (rnd <= randomInstancePercent)
			{

				CreateBot(botType);
			}
		}
	}

	private void CreateBot(BotType type)
	{
		allBots.RemoveAll(k => k == null);
		foreach (GameObject k in bots) {
			if(k == null)
            {
				allBots.Remove(k);
            }
		}
		if (allBots.Count < maxBotsInScene && bots.Count < maxBotsInSpawnPoint) {
			d = Vector3.Distance(playerTransform.position, transform.position);
			if (minInstanceDistance < d && d < maxInstanceDistance) {
				md = 99999f;
				for (int j = bots.Count - 1; j >= 0; j--) {

					if (bots[j] != null) {
						d = Vector3.Distance(bots[j].transform.position, transform.position);
						if (0.001f < d && d < md) {
							md = d;
						}
					} else {
						bots.RemoveAt(j);
					}
				}
				if (type == BotType.Fish && UnityEngine.Random.Range(0, 100) < 90) {
					md = 0f;
				}
				if (md > 8f) {
					if (type == BotType.Fish) {
						g = Instantiate(botFishes[UnityEngine.Random.Range(0, botFishes.Length)], new Vector3(transform.position.x, UnityEngine.Random.Range(transform.position.y - 5, transform.position.y + 45), transform.position.z), Quaternion.Euler(new Vector3(0, UnityEngine.Random.Range(0, 359), 0)));
					} else if (type == BotType.Animal) {
						 g = Instantiate(botAnimals[UnityEngine.Random.Range(0, botAnimals.Length)], transform.position + new Vector3(0,1,0), Quaternion.Euler(new Vector3(0, UnityEngine.Random.Range(0, 359), 0)));
					} else if (type == BotType.Bird) {
						 g = Instantiate(botBirds[UnityEngine.Random.Range(0, botBirds.Length)], transform.position + new Vector3(0,UnityEngine.Random.Range(5f, 10f),0), Quaternion.Euler(new Vector3(0, UnityEngine.Random.Range(0, 359), 0)));
					}
					g.transform.SetParent(transform);
					if(g.GetComponent<BotController>()) {
						g.GetComponent<BotController>().parentpoint = this;
					} else {
						Destroy(g);
					}
					bots.Add(g);
					allBots.Add(g);
				}
			}
		}
	}
}
