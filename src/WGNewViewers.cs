using UnityEngine;
using UnityEngine.UI;

public class WGNewViewers : MonoBehaviour
{

    private int backSpawnPoint;

    public GameObject newViewer;

    public void Show(string name)
    {
        int SpawnPoint;
        do
        {
            SpawnPoint = Random.Range(0, transform.GetChild(1).childCount);
        } while (SpawnPoint == backSpawnPoint && transform.GetChild(1).childCount > 2);
        backSpawnPoint = SpawnPoint;


        GameObject messages = Instantiate(newViewer, transform.GetChild(1).GetChild(SpawnPoint).transform.position, Quaternion.identity, transform.GetChild(1).GetChild(SpawnPoint));

        messages.transform.GetChild(0).gameObject.GetComponent<Text>().text = name;
    }

}
