/*
 * Unity component whose Awake, called once when its object loads and before any Start, has an
 * empty body.
 */
using UnityEngine;

public class GameStart : MonoBehaviour {

    private void Awake()
    {
        
    }


}
