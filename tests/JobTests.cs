using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The scripts keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    private static void Load(System.Action build)
    {
        Host.scenes["test"] = build;
        SceneManager.LoadScene("test");
        Host.Frame();
    }

    [Fact]
    public void ArrowBlinksEveryHalfSecondWhileShown()
    {
        GameObject arrow = null;
        Load(() =>
        {
            arrow = new GameObject("arrow");
            arrow.AddComponent<Image>();
            arrow.AddComponent<scr_arrowBlink>();
            arrow.SetActive(false);
        });
        Image image = arrow.GetComponent<Image>();
        arrow.SetActive(true);
        Host.Run(0.48f);
        Assert.True(image.enabled);
        Host.Run(0.02f);
        Assert.False(image.enabled);
        Host.Run(0.5f);
        Assert.True(image.enabled);
        arrow.SetActive(false);
        Host.Run(1.5f);
        Assert.True(image.enabled);
    }

    [Fact]
    public void GateSwitchesItsObjectsOnceHoneyReachesWhatItRequires()
    {
        scr_gate gate = null;
        Load(() =>
        {
            gate = new GameObject("gate").AddComponent<scr_gate>();
            gate.objectsToActivate = new List<GameObject> { new GameObject("open") };
            gate.objectsToDeactivate = new List<GameObject> { new GameObject("closed") };
            gate.objectsToActivate[0].SetActive(false);
        });
        scr_gameManager.honeyCollected = gate.honeyRequired - 1;
        Host.Frame();
        Assert.False(gate.objectsToActivate[0].activeInHierarchy);
        Assert.True(gate.objectsToDeactivate[0].activeInHierarchy);
        scr_gameManager.honeyCollected = gate.honeyRequired;
        Host.Frame();
        Assert.True(gate.objectsToActivate[0].activeInHierarchy);
        Assert.False(gate.objectsToDeactivate[0].activeInHierarchy);
    }
}
