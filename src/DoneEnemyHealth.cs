using UnityEngine;

/// <summary>
/// Health of a police officer or soldier. At 0 or below the character is marked dead: the Animator
/// bool "Dead" and, on a PublicCharacter, its death flag.
/// </summary>
public class DoneEnemyHealth : MonoBehaviour
{
    public float health = 100f;

    public void Damage(string source, Vector3 from, float amount)
    {
        health -= amount;

        if (health <= 0)
        {
            GetComponent<Animator>().SetBool("Dead", true);

            PublicCharacter character = GetComponent<PublicCharacter>();
            if (character != null)
            {
                character.death = true;
            }
        }
    }
}
