/*
 * On each right-mouse press, casts a ray from the main camera through the cursor and shows the
 * name of the object it hits in the "Selection_Name" text. If the object has an Interaction
 * component, its ConfirmTheScript is called, and two button objects also spawn the malyBozo prefab
 * through Interaction.SpawnEnemy.
 */
using UnityEngine;
using UnityEngine.UI;

public class MouseScript : MonoBehaviour
{
    public GameObject malyBozo;

    void Update()
    {
                 // GetKeyDown is true only on the frame the button goes down, so holding it still
                 // gives one raycast per click.
                 if(Input.GetKeyDown(KeyCode.Mouse1))
                 {
                    OnRightMouseButtonDown();
                 }             
    }

    private void OnRightMouseButtonDown() // sprawdza czy ray mouse dotknela obiektu, jezeli tak pokazuje w debug log i wywoluje ConfirmTheScript
    {
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        // With no distance or layer mask, the nearest collider on the ray is taken; a miss does
        // nothing.
        if (Physics.Raycast(ray, out hit)) // returns false if its not hit, out = void RaycastHit variable
        {
                    Debug.Log("You selected the " + hit.transform.name); // ensure you picked right object
                    UINameDisplay(hit.transform.name);
                    if(hit.transform.GetComponent<Interaction>()!=null)
                    {
                        hit.transform.GetComponent<Interaction>().ConfirmTheScript();
                        
                    }
                    // These are exact name matches, so renaming the button objects in the scene
                    // stops spawning; they run after ConfirmTheScript.
                    if (hit.transform.name == "malyGrubasButton") 
                    {
                        
                        hit.transform.GetComponent<Interaction>().SpawnEnemy(malyBozo, false);
                    }
                    // Same spawn as above, but passes true as the second SpawnEnemy argument.
                    if (hit.transform.name == "malyGrubasButtonStatic")
                    {
                        
                        hit.transform.GetComponent<Interaction>().SpawnEnemy(malyBozo, true);
                    }
        }               
    }
    public void UINameDisplay( string objectName)
    {
        string message = "Selected Object: " + objectName;
        // Looked up by name on every call.
        Text UIObjectName = GameObject.Find("Selection_Name").GetComponent<Text>();
        UIObjectName.text = message;
    }

    }
