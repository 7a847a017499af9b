/*
 * Spawns floating numbers for heals, damage and mana. It also keeps easing the main camera back to
 * where it stood at start, which undoes the shake that DamageTextEffect starts.
 */
using DG.Tweening;
using UnityEngine;

public class ShowDamageManager : MonoBehaviour
{
    [SerializeField] GameObject heal;
    [SerializeField] GameObject smallDamage;
    [SerializeField] GameObject mediumDamage;
    [SerializeField] GameObject hugeDamage;
    [SerializeField] GameObject manaRegain;

    Vector3 originCamPosition;

    void Start()
    {
        originCamPosition = Camera.main.transform.position; 
    }
    void Update()
    {
        // Moves the camera 10% of the remaining offset each frame; for example, an offset of 1
        // unit shrinks to 0.9, then 0.81.
        Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, originCamPosition, 0.1f);
    }
    public void ShowDamage(Vector3 position, int amount, int type)
    {
        // type selects the prefab: 0 heal, 1 small, 2 medium, 3 huge damage, 4 mana; any other
        // value spawns nothing.
        switch (type)
        {
            case 0:
                GameObject healObject = Instantiate(heal, position, Quaternion.identity);
                // Heal amounts are sign-flipped for display; for example, -25 shows as 25.
                healObject.GetComponentInChildren<TextMesh>().text = (amount * -1).ToString();
                break;
            case 1:
                GameObject smallObject = Instantiate(smallDamage, position, Quaternion.identity);
                smallObject.GetComponentInChildren<TextMesh>().text = amount.ToString();
                break;
            case 2:
                GameObject mediumObject = Instantiate(mediumDamage, position, Quaternion.identity);
                mediumObject.GetComponentInChildren<TextMesh>().text = amount.ToString();
                break;
            case 3:
                GameObject hugeObject = Instantiate(hugeDamage, position, Quaternion.identity);
                hugeObject.GetComponentInChildren<TextMesh>().text = amount.ToString();
                break;
            case 4:
                GameObject manaObject = Instantiate(manaRegain, position, Quaternion.identity);
                manaObject.GetComponentInChildren<TextMesh>().text = amount.ToString();
                break;
        }

    }

}
