/*
 * Timed on-screen message list. AddText queues a message with baseTime seconds and refreshes at
 * once. SlowUpdate, repeated every slowUpdateRate seconds while the object is active, ages each
 * message, rebuilds the text from the ones still live and hides the object when none remain.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System.Collections.Generic;

public class LootJournal : MonoBehaviour 
{
	private List<LootMessage> _messages;
	public List<LootMessage> messages
	{
		get
		{
			if(_messages == null)
			{
				_messages = new List<LootMessage>();
			}
			return _messages;
		}
	}
	private Text _text;
	public Text text
	{
		get
		{
			if(_text == null)
			{
				_text = GetComponentInChildren<Text>();
			}
			return _text;
		}
	}
	public UnityEngine.UI.Image ImageRes;
	public float baseTime = 5f;
	public float slowUpdateRate = 1f;

	private void Start()
	{
		if(messages.Count > 0)
		{
			messages.Clear();
		}
		foreach(LootMessage message in messages)
		{
			message.time = baseTime;
		}
		InvokeRepeating("SlowUpdate", slowUpdateRate, slowUpdateRate);
	}

	private void SlowUpdate()
	{
		if(gameObject.activeInHierarchy)
		{
			StringBuilder sb = new StringBuilder();
			for(int i = 0; i < messages.Count; i++)
			{
				messages[i].time -= slowUpdateRate;
				if(messages[i].time > 0)
				{
					sb.AppendLine(messages[i].text);
				}
				else
				{
					// Stepping i back keeps the loop on the element that slid into the removed
					// slot.
					messages.RemoveAt(i);
					i--;
				}
			}
			if(messages.Count > 0)
			{
				text.text = sb.ToString();
			}
			else
			{
				Hide();
			}
		}
	}

	public void Hide()
	{
		messages.Clear();
		gameObject.SetActive(false);
	}

	public void AddText(string str, bool on) {
		gameObject.SetActive(on);
		AddText (str);
	}

	public void AddText(string str)
	{
		messages.Add(new LootMessage(str, baseTime));
		// This refresh also ages every queued message: with baseTime 5 and rate 1, a new message
		// shows at 4 and drops out on the fourth repeating tick.
		SlowUpdate();
	}
}

public class LootMessage
{
	public string text;
	public float time;
	
	public LootMessage(){}
	public LootMessage(string text, float time)
	{
		this.text = text;
		this.time = time;
	}
}
