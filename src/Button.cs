using UnityEngine;

/// <summary>
/// Makes the clicked button the only one drawn in front, by resetting every tagged Button's down
/// image to order 0 and raising its own to 2.
/// </summary>
public class Button : MonoBehaviour
{
  public GameObject downImage;

  // Use this for initialization
  void Start()
  {
  }
	
  // Update is called once per frame
  void Update()
  {
  }

  void OnMouseDown()
  {
    // Find all the Buttons and send them to the back
    GameObject[] buttons = GameObject.FindGameObjectsWithTag("Button");

    foreach (GameObject button in buttons)
    {
      Button buttonScript = button.GetComponent<Button>();
      buttonScript.downImage.renderer.sortingOrder = 0;
    }

    // Set our Button to the forground
    downImage.renderer.sortingOrder = 2;
  }
}
