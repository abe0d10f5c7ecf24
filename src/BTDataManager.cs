using UnityEngine;
using BehaviorDesigner.Runtime;

public class BTDataManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake so behaviour trees find the player as soon as they start.
	/// </summary>
	void Awake () {
		//Pass player as reference to BehaviorTree.
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if (player != null) {
			GlobalVariables.Instance.SetVariableValue("Player", player);
		}
	}
}
