using UnityEngine;

public class Explosion : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {   
        // 2.5 seconds is how long the explosion stays on screen before it is removed.
        Destroy(this.gameObject,2.5f);
    }

    
    
}
