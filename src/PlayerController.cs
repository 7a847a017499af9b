/*
 * Adds mouse targeting for the Player character. While lockSkills is true, a left click whose
 * raycast hits an NPC-tagged collider sets chooseTarget, then runs and clears SkillToUse.
 */
using UnityEngine;

public class PlayerController : CharacterController
{
    public GameObject chooseTarget;
    public System.Action SkillToUse = null;
    // A click in a frame that runs no physics step is kept for the next step.
    private bool mouseClicked;
    private bool physicsStepped;

    private void Update()
    {
        // A click is kept only if no physics step has run yet this frame. A step that already ran
        // saw the click directly through GetMouseButtonDown, so keeping it would act twice.
        mouseClicked = (mouseClicked == true || Input.GetMouseButtonDown(0) == true) && physicsStepped == false;
        physicsStepped = false;
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        if ((mouseClicked == true || Input.GetMouseButtonDown(0) == true) && lockSkills == true)
        {
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100f))
            {
                if (hit.collider.tag == "NPC")
                {
                    chooseTarget = hit.collider.gameObject;
                    SkillToUse();
                    SkillToUse = null;
                    lockSkills = false;
                }
            }
        }
        mouseClicked = false;
        physicsStepped = true;
    }
}
