using UnityEngine;

public class PlayerController : CharacterController
{
    public GameObject chooseTarget;
    public System.Action SkillToUse = null;

    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        // SkillToUse must be set whenever lockSkills is true. It runs once on the first click that
        // hits an "NPC"-tagged collider within 100 units, and then both are cleared.
        if (Input.GetMouseButtonDown(0) == true && lockSkills == true)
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
    }
}
