/*
 * Raises a wall when the player touches it, whether by collision or by trigger. When the wall's
 * trigger meets a Wall2-tagged object, it removes its own script and stops reacting.
 */
using DG.Tweening;
using UnityEngine;

public class HighRisersWall2 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            // Random.Range with ints excludes the maximum, so the multiplier is 1 or 2 and the
            // wall rises 1.5 or 3 units over 0.5 s.
            transform.DOLocalMoveY(transform.localPosition.y + 1.5f * Random.Range(1, 3), 0.5f);
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            transform.DOLocalMoveY( transform.localPosition.y + 1.5f * Random.Range(1, 3), 0.5f);
        }
        if (collision.gameObject.tag == "Wall2")
        {
            Destroy(GetComponent<HighRisersWall2>());
        }
    }


}
