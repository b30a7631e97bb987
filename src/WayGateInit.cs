/*
 * Start hides sukiObj and the portal and deactivates this object. Once the object is active and a
 * Player-tagged collider enters, it shows sukiObj, fires the portal-summon and field-disable
 * animations, and reveals the portal 2.2 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WayGateInit : MonoBehaviour
{
    public GameObject sukiObj;
    public Animator sukiAnim;
    public GameObject portalObj;
    public Animator portalAnim;
    public Animator triggerFieldAnim;

    bool hasInit;

    void Start()
    {
        sukiObj.SetActive(false);
        portalObj.SetActive(false);
        this.gameObject.SetActive(false);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (hasInit == false && other.CompareTag("Player"))
        {
            sukiObj.SetActive(true);
            sukiAnim.SetTrigger("summonPortal");
            triggerFieldAnim.SetBool("isDisabled", true);

            StartCoroutine("InitPortal");
            // hasInit makes this sequence run only once.
            hasInit = true;
        }
    }

    IEnumerator InitPortal()
    {
        yield return new WaitForSeconds(2.2f);
        portalObj.SetActive(true);
    }
}
