/*
 * Central player-side object that owns the player's ship, the progression numbers (level, points,
 * skill points, money) and the single active screen state, and every screen change goes through
 * SetState. Start loads the save slot first, then opens either the difficulty screen or sailing,
 * depending on whether a saved ship came back. While sailing, AcceptQuests polls the quest
 * children every few seconds. Quests report back through QuestCompleted, QuestFailed and
 * TargetCrushed, which switch to the Quest or Fail screens. OnEncode and OnDecode carry the
 * progression fields through Coder2 under matching keys.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Hold))]
public class Controller : MonoBehaviour
{


	/// <summary>
	/// Set in Start and cleared in OnDisable, so it is null before the first Start and after the
	/// controller is disabled.
	/// </summary>
	private static Controller _sharedController;
	public static Controller sharedController
	{
		get { return _sharedController; }
	}

	public Ship ship;
	public Port port;
	public Ship sourceShip;
	public GUIText messageSource;
	public Quest quest;
	public Quest startQuestSource;
	/// <summary>
	/// Prefab templates looked up by game object name in SetState; each use instantiates a fresh
	/// copy.
	/// </summary>
	public ControllerState[] states;
	/// <summary>
	/// The live state instance, parented here; SetCurrentState replaces and destroys it.
	/// </summary>
	ControllerState currentState;
	
	/// <summary>
	/// Points toward the next level only, not a running total; see scores.
	/// </summary>
	public int points;
	public int skillPoints;
	public int moneys;
	
	public int difficult;
	
	public Transform startExplosionSource;
	
	public int level = -1;

	// Use this for initialization
	protected void Start ()
	{
		// Load has to run before the lookup below, because the children it restores decide whether
		// a ship exists.
		_sharedController = this;
		Load();
		// SetShip names the player's ship "MyShip", so finding that child after Load means the
		// slot held a game in progress.
		Ship s = GameObjectHelper.FindChildren<Ship>(gameObject,"MyShip");
		if (s == null)
		{
			SetState("Difficult");
			Google.analytics.logPageView("Difficult Choose");
		}
		else
		{
			SetShip(s);
			SetState("Sail");
			// Polls quests every 3 seconds, starting 3 seconds from now.
			InvokeRepeating("AcceptQuests",3,3);
			Google.analytics.logPageView("Sail");
		}  

		World.sharedWorld.NeedUpdate();
	}

	#region Level
	public Hold hold
	{
		get
		{
			return GetComponent<Hold>();
		}
	}
	
	protected void UpdateLevel()
	{
		// One level's cost is the difference of cumulative costs; at level 1 it is 700 - 500 =
		// 200.
		int nextLevelCost = GetLevelCost(level+1)-GetLevelCost(level);
		// A loop so one large award can raise several levels: level 1 with 250 points becomes
		// level 2 with 50 left and 3 more skill points, then needs 1000 - 700 = 300 for level 3.
		while (points >= nextLevelCost)
		{
			points -= nextLevelCost;
			level ++;
			skillPoints += 3;
			nextLevelCost = GetLevelCost(level+1)-GetLevelCost(level);
		
			Game.sharedGame.PlayBonus();
			Instantiate(startExplosionSource, ship.position, Quaternion.identity);
		}
	}
	
	public float pointsProgress
	{
		get
		{
			int nextLevelCost = GetLevelCost(level);
			int nextLevelPoints = GetLevelCost(level+1);
			// Fraction of the current level done; 50 points at level 2 gives 50 / 300, about 0.17.
			return (1f*points) / (nextLevelPoints-nextLevelCost);
		}
	}
	
	public int[] skills = new int[8];
	
	/// <summary>
	/// The Skills value is used directly as an index, so it must stay below the array length of 8.
	/// </summary>
	public int GetSkill(Skills skill)
	{
		return skills[(int)skill];
	}
	
	public void ClearSkills()
	{
		skillPoints = 0;
		level = 0;
		skills = new int[8];
	}
	
	public void IncSkill(Skills skill)
	{
		// With no unspent skill points the call does nothing.
		if (skillPoints > 0)
		{
			skillPoints--;
			skills[(int)skill]++;
		}
	}
	
	int crushTargetCount;
	
	public void IncPoints(int val)
	{
		crushTargetCount++;
		points += val;
		UpdateLevel();
	}
	
	/// <summary>
	/// Total points reached: cumulative cost of the current level plus the leftover, so level 2
	/// with 50 points scores 750.
	/// </summary>
	public int scores
	{
		get
		{
			return GetLevelCost(level)+points;
		}
	}

	
	/// <summary>
	/// Cumulative points needed to reach level, growing by a factor of 1.4 per level and rounded to
	/// hundreds: 0, 500, 700 and 1000 (from 980) for levels 0 to 3.
	/// </summary>
	public static int GetLevelCost(int level)
	{
		Assert.IsTrue(level >= 0);
		if (level == 0)
		{
			return 0;
		}
		else
		{
			return Mathf.RoundToInt(500 * Mathf.Pow(1.4f,level-1)/100)*100;	
		}
	}
	#endregion
	
	/// <summary>
	/// Keys here must match those read in OnDecode; moneys is stored under "money".
	/// </summary>
	public void OnEncode(Coder2 coder)
	{
		coder.Encode("level",level);
		coder.Encode("points",points);
		coder.Encode("skillPoints",skillPoints);
		coder.EncodeArray<int>("skills",skills);
		coder.Encode("money",moneys);
		coder.Encode("crushTargetCount",crushTargetCount);
		coder.Encode("difficult",difficult);
		Coder2.SaveChildren(gameObject, coder);
	}
	
	public void OnDecode(Coder2 coder)
	{
		level = coder.DecodeInt("level");
		points = coder.DecodeInt("points");
		skillPoints = coder.DecodeInt("skillPoints");
		// A save without skills falls back to eight zeros.
		skills = coder.DecodeArray<int>("skills",new int[8]);
		moneys = coder.DecodeInt("money");
		crushTargetCount = coder.DecodeInt("crushTargetCount");
		difficult = coder.DecodeInt("difficult");
	}
	
	public void Save()
	{
		print ("save");
		// Without a ship nothing is written, and the slot keeps its previous contents.
		if (ship != null)
		{
			Coder2 coder = Coder2.Save(gameObject); 
			string encoded = MiniJSON.JsonEncode(coder.Hash);
			Game.SetSlotData(Game.sharedGame.slot,encoded);
			string detail = "Sea";
			if (port != null)
			{
				detail = port.title;
			}
			// The slot title is the port name, or "Sea" when not docked, followed by the current
			// month and day.
			Game.SetSlotTitle(Game.sharedGame.slot,string.Format("{0} {1:MMM-dd}",detail,DateTime.Now));

			GC.Collect();
		}
	}
	
	public void Load()
	{
		string encoded = Game.GetSlotData(Game.sharedGame.slot);
		// NaN numbers are turned into 0 before the text reaches Coder2, so such values load as
		// zeros.
		encoded = encoded.Replace("NaN","0");
		if (!string.IsNullOrEmpty(encoded))
		{
			Coder2.Load(gameObject, encoded);
		}		
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Hands the player role to value: the old ship is unlinked and destroyed first, and null only
	/// clears the role.
	/// </summary>
	public void SetShip(Ship value)
	{
		if (ship)
		{
			ship.controller = null;
			Destroy(ship.gameObject);
		}
		ship = value;
		if (ship)
		{
			// With the AI component removed, this controller drives the ship; group 2 and the name
			// "MyShip" mark it as the player's, and Start looks for that name.
			Destroy(ship.GetComponent<ShipAI>());
			ship.peace = false;
			ship.controller = this;
			ship.group = 2;
			ship.transform.parent = transform;
			ship.gameObject.name = "MyShip";
			hold.capacity = ship.cargoCapacity;
		}
	}
	
	public void ShowMessage(string text)
	{
		// Any message still fading is removed so that only the new one shows.
		MessageFade[] fades = GetComponentsInChildren<MessageFade>();
		foreach (MessageFade fade in fades)
		{
			Destroy(fade.gameObject);
		}
		
		GUIText t =(GUIText)Instantiate(messageSource);
		
		t.text = text;
		t.transform.parent = transform;
	}
	
	protected void QuestCompleted(Quest quest)
	{
		print ("Quest completed");
		IncPoints(quest.points);
		// Points are added in both cases; a closing message or slide is shown in the Quest screen
		// through the quest field, otherwise the quest is removed at once.
		if (!string.IsNullOrEmpty(quest.completeMessage) || quest.completeSlide)
		{	
			this.quest = quest;
			SetState("Quest");
		}
		else
		{
			DestroyQuest(quest);
		}
		
	}

	public void DestroyQuest(Quest quest)
	{
		print ("Destroy quest");
		// nextQuest and the parent are read before Destroy, so the follow-up quest can be loaded
		// from Resources by that name and placed under the same parent.
		string nextQuest = quest.nextQuest;
		
		Transform p = quest.transform.parent;
		
		Destroy(quest.gameObject);
		
		if (!string.IsNullOrEmpty(nextQuest))
		{
			Quest nq = (Quest)Instantiate(Resources.Load(nextQuest,typeof(Quest)));
			nq.transform.parent = p;
		}
	}

	public void ResetQuest(Quest quest)
	{
		Application.LoadLevel(1);
	}
	
	protected void QuestFailed(Quest quest)
	{
		// Without a fail message or slide, the failure goes straight to ResetQuest, which reloads
		// scene 1.
		if (!string.IsNullOrEmpty(quest.failMessage) || quest.failSlide)
		{	
			this.quest = quest;
			print ("Controller quest failed");
			SetState("Quest");
		}
		else
		{
			ResetQuest(quest);
		}
	}

	public void AcceptQuests()
	{
		// Polling pauses while a quest dialog is open, so two quests never compete for the Quest
		// screen.
		if (currentState == null || currentState.name != "Quest")
		{
			Quest [] quests = GetComponentsInChildren<Quest>(); 
			foreach (Quest quest in quests)
			{
				if (quest.state == Quest.State.Normal)
				{
					print (quest.gameObject.name);
					// The first quest with a description waits for the player in the Quest screen
					// and ends this poll; quests without one are accepted at once, their task is
					// shown and the game is saved after each.
					if (!string.IsNullOrEmpty(quest.description))
					{
						this.quest = quest;
						SetState("Quest");
						break;
					}
					else
					{
						ShowMessage(quest.task);
						quest.Accept(this);
						Save();
					}
					
				}
			}
		}
	}

	/// <summary>
	/// The ship spawns at the start quest's position, the Quest screen opens after 3 seconds, and
	/// quest polling begins after 5 seconds and repeats every 3.
	/// </summary>
	public void BeginNewGame()
	{
		Time.timeScale = 1;
		level = 14;
		quest = (Quest)Instantiate(startQuestSource);
		quest.transform.parent = transform;
		SetShip((Ship)Instantiate(sourceShip,quest.transform.position,Quaternion.identity));
		SetState("Sail");
		Invoke("showQuestController",3);
		InvokeRepeating("AcceptQuests",5,3);
		Google.analytics.logPageView("Sail");
	}
	private void showQuestController()
	{
		SetState("Quest");
	}
	
	public void OnTrade()
	{
	}

	/// <summary>
	/// Reference comparison, so passing the current state again does nothing; the old state object
	/// is destroyed before the new one is parented at the local origin.
	/// </summary>
	protected void SetCurrentState(ControllerState newState)
	{
		if (newState != currentState)
		{
			if (currentState)
			{
				Destroy(currentState.gameObject);
			}
			currentState = newState;
			if (currentState)
			{
				currentState.controller = this;
				currentState.transform.parent = transform;
				currentState.transform.localPosition = Vector3.zero;
			}			
		}
	}
	
	public void SetState(string stateName)
	{
		if (currentState == null || currentState.gameObject.name != stateName)
		{
			foreach (ControllerState state in states)
			{
				if (state.gameObject.name == stateName)
				{
					ControllerState st = (ControllerState)Instantiate(state); 
					// Instantiate adds a clone suffix to the copy's name, so the name is set back;
					// the check above and AcceptQuests compare against it.
					st.name = stateName;
					SetCurrentState(st);
					return;
				}
			}
			// An unknown name throws instead of keeping the current state.
			throw new UnityException("Invalid state name");
		}		
	}
	
	
	
	public int GetShipPrice(Ship ship)
	{
		// Each Charisma point takes 5 percent off, compounding: a price of 1000 at Charisma 1
		// costs 950.
		return Mathf.RoundToInt(ship.price * Mathf.Pow(0.95f,GetSkill(Skills.Charisma)));
	}
	
	public void NewShip(Ship source)
	{
		
		Ship oldShip = ship;
		Ship newShip = (Ship)Instantiate(source);

		if (oldShip)
		{
			// The new ship takes over the old one's position and heading before SetShip destroys
			// the old one.
			newShip.transform.position = oldShip.transform.position;
			newShip.transform.rotation = oldShip.transform.rotation;
		}
			
		// No funds check happens here; ControllerBuy offers the purchase only when moneys covers
		// the price.
		moneys -= GetShipPrice(newShip);
		SetShip(newShip);
		
	}

	protected void OnDisable()
	{
		SetCurrentState(null);
		SetShip(null);
		_sharedController = null;
	}
	
	public void ShipPortEnter(Port port)
	{
		Google.analytics.logPageView("Port");
		this.port = port;
		// The save runs before crushTargetCount is reset, so the saved count is the one from the
		// voyage.
		Save();
		crushTargetCount = 0;
		SetState("Port");
		
		Quest [] quests = GetComponentsInChildren<Quest>();
		foreach (Quest aq in quests)
		{
			aq.PortEntered();
		}
		GC.Collect();
	}
	
	/// <summary>
	/// Only the player's own ship matters; other targets are ignored.
	/// </summary>
	public void TargetCrushed(Target target)
	{
		if (target == ship)
		{
			SetShip(null);
			SetCurrentState(null);
			Quest [] quests = GetComponentsInChildren<Quest>();
			foreach (Quest aq in quests)
			{
				// Any quest can clear needReset to keep the game going, and the first one that
				// does ends the method with its quests intact. Ship and state stay cleared in
				// either case. If no quest clears it, every quest is destroyed and the Fail screen
				// opens.
				bool needReset = true;
				aq.ShipCrushed(ref needReset);
				if (!needReset) return;
			}
		
			foreach (Quest aq in quests)
			{
				Destroy(aq.gameObject);
			}
			
			SetState("Fail");
		}
	}
	
	public void TargetDisposing(Target target)
	{
		SetShip(null);
		SetCurrentState(null);
	}
	
	/// <summary>
	/// Forwarded to the active state; DontRequireReceiver lets states without a handler ignore it.
	/// </summary>
	public void ShipHited()
	{
		if (currentState)
			currentState.SendMessage("ShipHited",SendMessageOptions.DontRequireReceiver);
	}
	
	public void ShipFired(Vector3 pos)
	{
		if (currentState)
			currentState.SendMessage("ShipFired",pos,SendMessageOptions.DontRequireReceiver);
	}
}
