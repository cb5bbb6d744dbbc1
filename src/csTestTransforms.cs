/*
 * Spreads the children on a grid at start: each child moves right by its column number and forward
 * by its row number. Example: with 20 children, 20/10 is 2, so each row holds three children, at
 * columns 1, 2 and 3.
 */
using UnityEngine;

public class csTestTransforms : MonoBehaviour {
	// Use this for initialization
	void Start ()
    {
        int column = 0;
        int row = 0;

        for (int i = 0; i < transform.childCount; i++)
        {
            column++;
            transform.GetChild(i).position += Vector3.right * column;
            transform.GetChild(i).position += Vector3.forward * row;
            if (column > transform.childCount / 10)
            {
                row++;
                column = 0;
            }
        }
	}
}
