using UnityEngine;

[System.Serializable]
public class WheelCheckGroup{
	public Wheel[] wheels;
	public HoverWheel[] hoverWheels;

	
	public WheelCheckGroup(){
	}
	
	//Setup method of this conditional group of wheels
	public void Setup(){
		// Setup and Activate both set every contact flag to true; null arrays throw here, and an
		// empty array leaves nothing to do.
		foreach(Wheel wheel in wheels){
			wheel.getContact=true;
		}
		foreach(HoverWheel hoverWheel in hoverWheels){
			hoverWheel.getContact=true;
		}
	}
	
	
	//Method to deactivate the group of wheels when needed
	public void Deactivate(){
		// Deactivate and Reset are identical, both clearing every contact flag in the group.
		foreach(Wheel wheel in wheels){
			wheel.getContact=false;
		}
		foreach(HoverWheel hoverWheel in hoverWheels){
			hoverWheel.getContact=false;
		}
	}
	
	
	//Method to activate the group of wheels when needed
	public void Activate(){
		foreach(Wheel wheel in wheels){
			wheel.getContact=true;
		}
		foreach(HoverWheel hoverWheel in hoverWheels){
			hoverWheel.getContact=true;
		}
	}
	
	
	//Reset method that resets the states of the wheels in this group
	public void Reset(){
		foreach(Wheel wheel in wheels){
			wheel.getContact=false;
		}
		foreach(HoverWheel hoverWheel in hoverWheels){
			hoverWheel.getContact=false;
		}
	}
	
}
