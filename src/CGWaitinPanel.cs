/*
 * Shows or hides a waiting panel by toggling its own active state.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CGWaitinPanel : MonoBehaviour
{

    private void Start()
    {

    }

    public void Show() {

        gameObject.SetActive(true);
    }

    public void Hide() {

        gameObject.SetActive(false);
    }
}
