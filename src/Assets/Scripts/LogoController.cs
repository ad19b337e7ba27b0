/*
 * Shows the logo scene briefly, then loads "MainMenu" once 0.1 seconds of wall-clock time have
 * passed.
 */
using UnityEngine;
using System;


public class LogoController : MonoBehaviour {

	DateTime dt;

	void Start () {
		dt = System.DateTime.Now + System.TimeSpan.FromSeconds (0.1f);

	}


    void Update ()
    {
        if (System.DateTime.Now > dt)
        {
            Application.LoadLevel("MainMenu");
        }
    }
}
