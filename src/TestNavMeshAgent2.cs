using UnityEngine;

/// <summary>
/// Click to move: a left click on a collider tagged Ground sends the agent to the hit point.
/// </summary>
public class TestNavMeshAgent2 : MonoBehaviour {

	private NavMeshAgent agent;
	// Use this for initialization
	void Start () {
		agent = GetComponent<NavMeshAgent>();
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit) && hit.collider.tag == "Ground")
			{
				agent.SetDestination(hit.point);
				print (hit.point);
			}
		}
	}
}
