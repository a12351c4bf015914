using UnityEngine;

public class SelfDestruction : MonoBehaviour {
    public float DestroyAfter;
    // Start is called before the first frame update
    void Start()
    {
        Invoke("Dest", DestroyAfter);
        if (gameObject.name.Contains("indicator"))
        { 
             // Child 2 is detached first so it survives Destroy; indices shift afterwards.
             gameObject.transform.GetChild(2).parent = null;   
             // Runs one second before destruction; with DestroyAfter under 1 it fires immediately.
             Invoke("explosive", DestroyAfter-1f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void Dest()
    {
        Destroy(gameObject);
    }
    void explosive()
    {
        transform.GetChild(1).gameObject.SetActive(true);
    }
}
