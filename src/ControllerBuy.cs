/*
 * Shipyard purchase screen. Start takes the port's list of ship models and moves the camera to the
 * first one, and Compose redraws on each GUI pass with the money shown at the top. With no ship
 * chosen it shows the current model's stats, the browse and exit buttons, and a buy button when
 * money covers the Charisma-discounted price. Choosing buy switches to a confirmation view, and
 * confirming calls the controller's NewShip, logs the sale and returns to the Shipyard state.
 */
using UnityEngine;

public class ControllerBuy : GuiControllerState
{
	int currentShip;
	ShipFake[] ships;
	Ship selectedShip;
	
	public Texture wallpaper;
	
	public Texture textureExit;
	public Texture textureBuy;
	public Texture textureNext;
	public Texture texturePrev;

	protected override void Start () 
	{ 
		base.Start();
		
		ships = port.ships;
		
		setCurrentShip(0);
		
		AndroidAdMob.hideBanner(true);	
	}
	protected override void OnDisable() 
	{
		base.OnDisable();
	}
	


	protected override void Compose(Rect bounds)
	{

		GUI.Label(GUIHelper.Resize(GUIHelper.Inset(bounds,10),0,0,200,80), string.Format("$ {0}",controller.moneys),"labelTitle");
		
		// When the ship list is empty, only the money label is drawn.
		if (currentShip >=0 && currentShip < ships.Length)
		{
				
			Ship currentShipSource = ships[currentShip].shipSource;	
			
			if (selectedShip == null)
			{
				
				GUI.DrawTexture(GUIHelper.Resize(bounds,1,0,401,482),wallpaper);
				GUI.Label(GUIHelper.Resize(bounds,1,0,360,100),currentShipSource.title,"labelTitle");
				Rect r = new Rect(bounds.xMax-320,100,320,300);
				// Speed times 4 is shown as knots, and the required level is shown one higher than
				// the stored value.
				GUI.Label(r,string.Format("Armor:\t {0:#,##0}\nSpeed:\t {1:#,##0} Knots\nCapacity:\t {2:#,##0}\nCannons:\t {3:#,##0}\nPower:\t {4:#,##0}\nRequired level:\t{5}\nPrice:\t {6:#,##0}$",
				                          currentShipSource.life,
				                          currentShipSource.speed*4,
				                          currentShipSource.cargoCapacity,
				                          currentShipSource.cannonCount,
				                          currentShipSource.cannonDamage,
				                          currentShipSource.requiredLevel+1,
				                          controller.GetShipPrice(currentShipSource)));
			
				float sizeH = 200;
				// The previous and next buttons appear only when a neighbour exists, which keeps
				// currentShip inside the list.
				if (currentShip>0)
				{
					if (GUI.Button(new Rect(0,bounds.yMax-sizeH,sizeH,sizeH),texturePrev))
					{
						setCurrentShip(currentShip-1);
						PlayTap();
					}
				}
			
				if (currentShip < ships.Length-1)
				{
					if (GUI.Button(new Rect(300,bounds.yMax-sizeH,sizeH,sizeH),textureNext))
					{
						setCurrentShip(currentShip+1);
						PlayTap();
					}					
				}	
			
				if (GUI.Button(new Rect(bounds.xMax-sizeH,bounds.yMax-sizeH,sizeH,sizeH),textureExit))
				{
					PlayTap();
					exit();
				}
			
			
				// GetKeyUp is true only on the frame of the release, so exit runs once.
				if (Input.GetKeyUp(KeyCode.Escape))
				{
					PlayTap();
					exit();
				}
				
				if (controller.moneys >= controller.GetShipPrice(currentShipSource))
				{
					if (GUI.Button(new Rect(bounds.xMax-sizeH*2,bounds.yMax-sizeH,sizeH,sizeH),textureBuy))
					{
						// This only records the choice; no money is spent until the confirmation
						// view below.
						selectedShip = currentShipSource;
						PlayTap();
						
					}
			
				}				
			}
			else
			{
				GUI.DrawTexture(bounds,textureQuest);
				string text = string.Format("A you sure want to buy {0} for {1}$?",selectedShip.title,controller.GetShipPrice(selectedShip));
				GUI.Label(new Rect(100,100,bounds.xMax-200,bounds.yMax-350),text,"LabelTitle");
				
				float sizeH = 200;
				if (GUI.Button(new Rect(200,bounds.yMax-sizeH,sizeH,sizeH),textureYes))
				{
					PlayTap();
					buyShip(selectedShip);	
				}
				
				if (GUI.Button(new Rect(bounds.xMax-200-sizeH,bounds.yMax-sizeH,sizeH,sizeH),textureNo))
				{
					PlayTap();
					selectedShip = null;
				}
				
			}	
		}
	}
	
	/// <summary>
	/// Places the camera 5 units in front of the chosen model, 3 to its left and 2 up, looking at a
	/// point 2 to its left and 1 up.
	/// </summary>
	void setCurrentShip(int value)
	{
		currentShip = value;
		
		ShipFake ship = ships[currentShip];
		Transform t = ship.transform;
		
		oper.point = t.position + t.forward * 5 - t.right*3 + new Vector3(0,2,0);
		oper.look = t.position - t.right*2 + Vector3.up;
		
	}
	
	void exit()
	{
		Google.analytics.logPageView("Shipyard");
		controller.SetState("Shipyard");
	}
	
	/// <summary>
	/// NewShip charges the money and replaces the ship before the screen returns to the Shipyard.
	/// </summary>
	void buyShip(Ship source)
	{
		controller.NewShip(source);
		Google.analytics.logButtonEvent("Buy Ship " + source.title);
		exit();
		
	}
	
}
