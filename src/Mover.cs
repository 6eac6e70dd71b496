using System;
using UnityEngine;

public class Mover : MonoBehaviour {
    public float X;
    public float Y;

    Vector3 movement;
    SpriteRenderer sp;

    bool enable = true;
    
    // Start is called before the first frame update
    void Start() {
        movement = new Vector3(X,Y,0);
        sp = gameObject.GetComponentInChildren<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update() {
        if (enable){
            // A Y of exactly 1 or -1 stays fixed since Log(1) is 0; a Y of 0 makes the log
            // negative infinity.
            movement.y -= Mathf.Log(Math.Abs(movement.y)) * Time.deltaTime;
            transform.position += movement * Time.deltaTime;
        }
    }

    public void Stop(){
        enable = false;
    }

    public void Continue(){
        enable = true;
    }
}
