using UnityEngine;

/// <summary>A quest under the Controller; its position marks it on the map, and its goal is the port nearest it.</summary>
public class Quest : MonoBehaviour
{
	/// <summary>Normal: offered, not yet taken.</summary>
	public enum State { Normal, Accepted, Completed, Failed }

	public string title;
	public string description;
	public string task;
	public int points;
	public bool mandatory;
	public Texture actor;
	public Texture completeActor;
	public Texture descriptionSlide;
	public Texture completeSlide;
	public Texture failSlide;
	public string completeMessage;
	public string failMessage;
	/// <summary>Resource name of the quest that follows.</summary>
	public string nextQuest;
	public AudioClip descriptionMusic;
	public AudioClip completeMusic;
	public AudioClip failMusic;
	public State state;

	public void Accept(Controller controller)
	{
		state = State.Accepted;
	}

	public void Cancel()
	{
		Destroy(gameObject);
	}

	public void PortEntered()
	{
		if (state == State.Accepted && Controller.sharedController.port == NearestPort())
		{
			state = State.Completed;
			transform.parent.SendMessage("QuestCompleted", this);
		}
	}

	Port NearestPort()
	{
		Port nearest = null;
		float best = Mathf.Infinity;
		foreach (Port p in FindObjectsOfType(typeof(Port)))
		{
			float d = (p.transform.position - transform.position).sqrMagnitude;
			if (d < best)
			{
				best = d;
				nearest = p;
			}
		}
		return nearest;
	}

	/// <summary>A quest with a fail message or slide takes over the ship's loss.</summary>
	public void ShipCrushed(ref bool needReset)
	{
		if (state == State.Accepted && (!string.IsNullOrEmpty(failMessage) || failSlide))
		{
			state = State.Failed;
			needReset = false;
			transform.parent.SendMessage("QuestFailed", this);
		}
	}

	public void OnEncode(Coder2 c)
	{
		c.Encode("resource", name.Replace("(Clone)", ""));
		c.Encode("state", (int)state);
	}

	public void OnDecode(Coder2 c)
	{
		state = (State)c.DecodeInt("state");
	}
}
