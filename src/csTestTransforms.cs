using UnityEngine;

/// <summary>
/// Spreads the children on a grid, about a tenth of the child count per row; for 30 children a row
/// fills after 4 steps.
/// </summary>
public class csTestTransforms : MonoBehaviour {
	// Use this for initialization
	void Start ()
    {
        int a = 0;
        int b = 0;

        for (int i = 0; i < transform.childCount; i++)
        {
            a++;
            transform.GetChild(i).position += Vector3.right * a;
            transform.GetChild(i).position += Vector3.forward * b;
            // Integer division gives 0 for fewer than 10 children, which puts every child in its
            // own row.
            if (a > transform.childCount / 10)
            {
                b++;
                a = 0;
            }
        }
	}
}
