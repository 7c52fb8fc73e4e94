/*
 * Shows the last frame's rate as 1 / deltaTime, rounded, on a sibling TextMeshPro label.
 */
using UnityEngine;
using TMPro;

public class FpsText : MonoBehaviour
{
    TextMeshProUGUI text;

    private void Awake()
    {
        text = GetComponent<TextMeshProUGUI>();
    }

    private void Update()
    {
        text.text = Mathf.RoundToInt(1f / Time.deltaTime).ToString();
    }
}
