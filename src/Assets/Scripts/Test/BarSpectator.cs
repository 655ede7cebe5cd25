using UnityEngine;
using System.Collections;

public class BarSpectator : MonoBehaviour
{
    public Transform[] tranPoints;

    internal IEnumerator Start()
    {
        while (!GameManager.GameReady)
        {
            yield return 1;
        }
        StartCoroutine(CreateSpectator());
    }


    IEnumerator CreateSpectator()
    {
        for (int i = 0; i != 6; i++)
        {
            int id = 990004;
            GameObject newObj = new GameObject();
            newObj.AddComponent<AvatarCreator>();
            AvatarCreator ac = newObj.GetComponent<AvatarCreator>();
            yield return StartCoroutine(ac.CreateModel(id.ToString()));
            newObj.transform.position = tranPoints[i].position;
            newObj.transform.rotation = tranPoints[i].rotation;
            StartCoroutine(PlayAnim(ac));
        }
        yield return 1;
    }


    IEnumerator PlayAnim(AvatarCreator ac)
    {
        float time = Random.Range(0.1f, 1.5f);
        yield return new WaitForSeconds(time);
        ac.PlayAni("atk12");
        yield return 1;
    }
}
