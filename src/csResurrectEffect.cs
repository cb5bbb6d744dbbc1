/*
 * On spawn, pushes every enemy capsule within 1.5 units away with a force of 5000, first turning
 * each one to face the effect so that -forward points outward.
 */
using UnityEngine;

public class csResurrectEffect : MonoBehaviour {

	private void Start () {
		Transform mine = transform;
		
		Collider[] enemies = Physics.OverlapSphere(mine.position, 1.5f);
		for (int i=0;i<enemies.Length; ++i){
			try{
				if (enemies[i] is CapsuleCollider == false)
					continue;

				if (enemies[i].transform && enemies[i].CompareTag("Enemy")){
					enemies[i].transform.LookAt(mine);
					enemies[i].GetComponent<Rigidbody>().AddForce(-enemies[i].transform.forward * 5000f, ForceMode.Force);
				}
			}catch (System.Exception ex){
				print ("Exception csResurrectEffect : " + ex);
			}
		}
	}
}
