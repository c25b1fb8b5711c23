/*
 * Cycles through the sprites, placing one at the shown position and the rest at the hidden one,
 * and advances every two frames so they appear to spin. StopSpinning leaves all sprites hidden.
 */
using UnityEngine;

// Shows the characters one after another so that they appear to spin.
public class CharacterSpinner : MonoBehaviour
{
    public PackedSprite[] characterSprites;

    private Vector3 hiddenPosition;
    private Vector3 shownPosition;

    private System.Collections.IEnumerator spinningCoroutine;

    private void Awake()
    {
        hiddenPosition = new Vector3(0, 0, 5);
        shownPosition = new Vector3(0, 0, -5);
    }

    public void HideAll()
    {
        for (int i = 0; i < characterSprites.Length; i++)
        {
            characterSprites[i].transform.localPosition = hiddenPosition;
        }
    }

    public void StartSpinning()
    {
        // Stopping first keeps only one cycle running, so two cycles never fight over the
        // positions.
        StopSpinning();
        spinningCoroutine = SpinningCoroutine();
        StartCoroutine(spinningCoroutine);
    }

    public void StopSpinning()
    {
        if (spinningCoroutine != null)
        {
            StopCoroutine(spinningCoroutine);
        }

        HideAll();
    }

    private System.Collections.IEnumerator SpinningCoroutine()
    {
        int index = 0;
        int length = characterSprites.Length;

        // With an empty array the loop never runs and the coroutine ends at once.
        while (length > 0)
        {
            // First hide all.
            HideAll();

            // Then show this one.
            characterSprites[index].transform.localPosition = shownPosition;

            // Wait two frames before showing the next one.
            yield return null;
            yield return null;

            index++;

            // With three sprites, index runs 0, 1, 2, then wraps back to 0.
            if (index >= length)
            {
                index = 0;
            }
        }
    }
}
