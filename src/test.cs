using UnityEngine;
using UnityEngine.AI;

public class test : MonoBehaviour
{

	NavMeshAgent agent;

	// Use this for initialization
	void Start()
	{
		agent = GetComponent<NavMeshAgent>();
	}

	// Update is called once per frame
	void Update()
	{
		// Logs every frame; throws if the object has no NavMeshAgent.
		print(agent.isOnNavMesh);

	}
}
