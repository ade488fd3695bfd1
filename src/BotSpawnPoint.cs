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
	private Transform waterTransform;


	/// <summary>
	/// Дистанция от точки старта до текущего бота
	/// </summary>
	private float distance;
	/// <summary>
	/// Ближайший к точке старта бот
	/// </summary>
	private float nearestBotDistance;
	private float elapsed;
	private GameObject bot;
	private int roll;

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
		waterTransform = GameObject.Find("WaterProDaytime").transform;
		bots = new List<GameObject>();
		if (allBots == null)
		{
			allBots = new List<GameObject>();
		}
		if (transform.position.y < waterTransform.position.y - 1f)
		{
			botType = BotType.Fish;
		}
		elapsed = UnityEngine.Random.Range(-3f, timer -3f);
	}

	private void Update()
	{
		if (!playerTransform)
		{
			return;
		}
		elapsed += Time.deltaTime;

		if (elapsed > timer)
		{
			elapsed = 0;
			roll = UnityEngine.Random.Range(1, 100);

			if (roll <= randomInstancePercent)
			{

				CreateBot(botType);
			}
		}
	}

	private void CreateBot(BotType type)
	{
		allBots.RemoveAll(spawned => spawned == null);
		foreach (GameObject spawned in bots) {
			if(spawned == null)
            {
				allBots.Remove(spawned);
            }
		}
		if (allBots.Count < maxBotsInScene && bots.Count < maxBotsInSpawnPoint) {
			distance = Vector3.Distance(playerTransform.position, transform.position);
			if (minInstanceDistance < distance && distance < maxInstanceDistance) {
				nearestBotDistance = 99999f;
				for (int j = bots.Count - 1; j >= 0; j--) {

					if (bots[j] != null) {
						distance = Vector3.Distance(bots[j].transform.position, transform.position);
						if (0.001f < distance && distance < nearestBotDistance) {
							nearestBotDistance = distance;
						}
					} else {
						bots.RemoveAt(j);
					}
				}
				if (type == BotType.Fish && UnityEngine.Random.Range(0, 100) < 90) {
					nearestBotDistance = 0f;
				}
				if (nearestBotDistance > 8f) {
					if (type == BotType.Fish) {
						bot = Instantiate(botFishes[UnityEngine.Random.Range(0, botFishes.Length)], new Vector3(transform.position.x, UnityEngine.Random.Range(transform.position.y - 5, transform.position.y + 45), transform.position.z), Quaternion.Euler(new Vector3(0, UnityEngine.Random.Range(0, 359), 0)));
					} else if (type == BotType.Animal) {
						 bot = Instantiate(botAnimals[UnityEngine.Random.Range(0, botAnimals.Length)], transform.position + Vector3.up, Quaternion.Euler(new Vector3(0, UnityEngine.Random.Range(0, 359), 0)));
					} else if (type == BotType.Bird) {
						 bot = Instantiate(botBirds[UnityEngine.Random.Range(0, botBirds.Length)], transform.position + new Vector3(0,UnityEngine.Random.Range(5f, 10f),0), Quaternion.Euler(new Vector3(0, UnityEngine.Random.Range(0, 359), 0)));
					}
					bot.transform.SetParent(transform);
					if(bot.GetComponent<BotController>()) {
						bot.GetComponent<BotController>().parentpoint = this;
					} else {
						Destroy(bot);
					}
					bots.Add(bot);
					allBots.Add(bot);
				}
			}
		}
	}
}
