using UnityEngine;

public class LifeBar : MonoBehaviour
{
    public void UpdateLifeBar(int hp)
    {
        // Each child is one life icon: the first hp show, the rest hide.
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i < hp);
        }
    }
}
