/*
 * Runs a prize round in which up to three bubble slots each reveal a random prize from objects,
 * and the player keeps one of them. Begin first removes entries that are already unlocked from
 * both lists. Generate then shows one slot for each remaining prize, up to three, activates the
 * manager and opens the doors. Click(n) fills slot n and records the prefab in unu/doi/trei and
 * its index in iunu/idoi/itrei. Chose(n) reads that state, so it must follow a Click on the same
 * slot; it unlocks the prize, clears the state, hides the manager and spends seven hearts.
 * GetOneGift separately takes the front entry of otherGifts.
 */
using System.Collections.Generic;
using UnityEngine;
using Zalmera;
using UnityEngine.Events;

namespace Zalmera
{
    public class BubbleManager : MonoBehaviour
    {
        /// <summary>
        /// Links a prefab to the id stored in GameManager.UnlockedItemsID; when destroyOnSelect is
        /// false, Begin and Chose keep the entry in its list and Chose records no id.
        /// </summary>
        [System.Serializable]
        public class Pair
        {
            public GameObject obj;
            public int id;
            public bool destroyOnSelect = true;
        }

        /// <summary>
        /// Assigned in Awake; Chose reads its own objects list through it when deciding whether to
        /// animate the gift bar.
        /// </summary>
        public static BubbleManager Instance;
        /// <summary>
        /// Pool for the bubble reveals: Generate counts it to decide how many slots to show, and
        /// Click draws random indices from it.
        /// </summary>
        public List<Pair> objects;
        /// <summary>
        /// Queue used by GetOneGift, which always takes index 0; while it is non-empty, Begin
        /// disables day-reward clicks.
        /// </summary>
        public List<Pair> otherGifts;
        /// <summary>
        /// Instance created for slot 1 by Click; Chose detaches it when kept, destroys it
        /// otherwise, and then sets the field to null.
        /// </summary>
        private GameObject unu;
        private GameObject doi;
        private GameObject trei;
        /// <summary>
        /// Index in objects of each slot's reveal; -1 marks a slot as empty, and the reroll checks
        /// in Click skip such a slot.
        /// </summary>
        private int iunu, idoi, itrei;
        public UnityEvent onEnable;
        /// <summary>
        /// Slot anchors: Generate deactivates the unused ones, and Click compares indices only
        /// against slots that are active in the hierarchy.
        /// </summary>
        public GameObject obj_one;
        public GameObject obj_two;
        public GameObject obj_three;
        public GameObject Particles;
        private StarItem it;

        /// <summary>
        /// Door animations toggled together by OpenDoors and CloseDoors.
        /// </summary>
        public List<ToggleAnimation> doors;

        /// <summary>
        /// Deactivates itself right after registering, so the round stays hidden until Generate
        /// reactivates it.
        /// </summary>
        void Awake()
        {
            Instance = this;
            gameObject.SetActive(false);
        }
        public void Begin()
        {
            // Removes entries while walking forward; the i-- after RemoveAt makes the loop revisit
            // the same index. With [A,B,C] and B unlocked, C moves to index 1 and is checked next
            // instead of being skipped.
            for (int i = 0; i < objects.Count; i++)
            {
                if (objects[i].destroyOnSelect)
                {
                    if (GameManager.Instance.UnlockedItemsID.Contains(objects[i].id))
                    {
                        // Every GiftPlace receives the prefab of an already unlocked prize, not
                        // just the one that matches it.
                        foreach (GiftPlace g in GameManager.Instance.Places)
                        {
                            g.Unlocked(objects[i].obj);
                        }
                        objects.RemoveAt(i);
                        i--;
                    }
                }
            }
            for (int i = 0; i < otherGifts.Count; i++)
            {
                if (otherGifts[i].destroyOnSelect)
                {
                    if (GameManager.Instance.UnlockedItemsID.Contains(otherGifts[i].id))
                    {
                        foreach (GiftPlace g in GameManager.Instance.Places)
                        {
                            g.Unlocked(otherGifts[i].obj);
                        }
                        otherGifts.RemoveAt(i);
                        i--;
                    }
                }
            }
            // Day-reward clicks stay disabled while any other gifts remain queued.
            if(otherGifts.Count != 0)
            {
                foreach(DisableClickOnDayReward dis in DayReward.disableClickList)
                {
                    dis.DisableClick();
                }
            }
        }
        public void Generate()
        {
            // The number of visible slots follows the remaining pool: 2 hides slot 3, 1 hides
            // slots 2 and 3, and 0 hides all three and returns before the manager is activated, so
            // no round opens. With 3 or more, all slots stay as they are.
            if (objects.Count == 2)
            {
                obj_three.SetActive(false);
            }
            else if (objects.Count == 1)
            {
                obj_two.SetActive(false);
                obj_three.SetActive(false);
            }
            else if(objects.Count == 0)
            {
                obj_one.SetActive(false);
                obj_two.SetActive(false);
                obj_three.SetActive(false);
                return;
            }
            gameObject.SetActive(true);

            if (onEnable != null)
            {
                onEnable.Invoke();
            }

            OpenDoors();
            // Switches to the rest room with a 0.5 delay after the doors start opening.
            ScreenManager.Instance.GoToScene(Scene.Type.RestRoom, 0.5f);
        }
        public void OpenDoors()
        {
            // Toggles only the doors that are closed, then marks them active; CloseDoors does the
            // reverse and clears isActive before it toggles.
            foreach (ToggleAnimation d in doors)
            {
                if (d.closed)
                {
                    d.HandleMouseDown();
                    d.isActive = true;
                }
            }
        }
        public void CloseDoors()
        {
            foreach (ToggleAnimation d in doors)
            {
                if (!d.closed)
                {
                    d.isActive = false;
                    d.HandleMouseDown();
                }
            }
        }
        /// <summary>
        /// Parents the prize under the slot and moves every child sprite to layer S_UI with order
        /// 999, so the reveal draws above the rest of that layer.
        /// </summary>
        void pushup(GameObject ne, Transform parent)
        {
            ne.transform.parent = parent;

            var sprites = ne.GetComponentsInChildren<SpriteRenderer>();
            foreach(var s in sprites)
            {
                s.sortingOrder = 999;
                s.sortingLayerName = "S_UI";
            }
        }

        /// <summary>
        /// Gives away the front entry of otherGifts; index stays 0, so the instantiated prefab, the
        /// recorded id and the removed entry are always the same one. An empty list makes
        /// otherGifts[0] throw ArgumentOutOfRangeException.
        /// </summary>
        public void GetOneGift(Transform pos)
        {
            int index = 0;

            SoundManager.Instance.Play(SoundManager.SoundType.Effect, "selected_prize");

            //go one piece to the fish tank
            GameObject sel = Instantiate(otherGifts[0].obj, pos.position, Quaternion.identity);
            pushup(sel, pos);

            var star = sel.GetComponent<StarItem>();
            if (star != null)
            {
                star.StarGo();
            }

            // Only prizes with a GiftItem, or whose name contains "Mask", are recorded, saved and
            // flown to the matching place with Bring(..., true); other prizes are still removed
            // from the queue without recording an id.
            if (sel.GetComponent<GiftItem>() || (sel.name.Contains("Mask")))
            {
                ScreenManager.Instance.GoToScene(Scene.Type.RestRoom, 0.5f);
                GameManager.Instance.UnlockedItemsID.Add(otherGifts[index].id);
                SaveManager.Instance.SaveGame();
                foreach (GiftPlace g in GameManager.Instance.Places)
                {
                    if (g.ob == otherGifts[index].obj)
                    {
                        g.Bring(sel, otherGifts[index].obj, true);
                        g.Unlocked(otherGifts[index].obj);
                    }
                }
            }
            //delete the piece from queue
            otherGifts.RemoveAt(index);
        }

        public void PlayParticles(Transform tran)
        {
            GameObject partic = Instantiate(Particles);
            partic.transform.position = tran.position;
        }

        // Click of bubbles
        public void Click(int val)
        {
            // Each case draws an index and redraws while it equals the index of another active,
            // non-empty slot. Example: with 3 prizes and slot 2 active showing index 1, slot 1
            // drawing 1 keeps redrawing until it gets 0 or 2.
            switch (val)
            {
                case 1:
                    iunu = Random.Range(0, objects.Count);
                    while ((idoi != -1 && (idoi == iunu && obj_two.activeInHierarchy)) ||
                        (itrei != -1 && (itrei == iunu && obj_three.activeInHierarchy)))
                    {
                        iunu = Random.Range(0, objects.Count);
                    }
                    SoundManager.Instance.Play(SoundManager.SoundType.Effect, "reveal_prize1");
                    unu = Instantiate(objects[iunu].obj, obj_one.transform.position, Quaternion.identity);
                    // Every prefab in objects is expected to carry a GiftItem; otherwise
                    // GetComponent returns null and SetScale throws.
                    unu.GetComponent<GiftItem>().SetScale();
                    unu.GetComponent<GiftItem>().SetOffset();
                    pushup(unu, obj_one.transform);
                    break;
                case 2:
                    idoi = Random.Range(0, objects.Count);
                    while ((iunu != -1 && (iunu == idoi && obj_one.activeInHierarchy)) || 
                        (itrei != -1 && (itrei == idoi && obj_three.activeInHierarchy)))
                    {
                        idoi = Random.Range(0, objects.Count);
                    }
                    SoundManager.Instance.Play(SoundManager.SoundType.Effect, "reveal_prize2");
                    doi = Instantiate(objects[idoi].obj, obj_two.transform.position, Quaternion.identity);
                    doi.GetComponent<GiftItem>().SetScale();
                    doi.GetComponent<GiftItem>().SetOffset();
                    pushup(doi, obj_two.transform);
                    break;
                case 3:
                    itrei = Random.Range(0, objects.Count);
                    while ((idoi != -1 && (idoi == itrei && obj_two.activeInHierarchy )) || 
                        (iunu  != -1 && (iunu == itrei && obj_one.activeInHierarchy)))
                    {
                        itrei = Random.Range(0, objects.Count);
                    }
                    SoundManager.Instance.Play(SoundManager.SoundType.Effect, "reveal_prize3");
                    trei = Instantiate(objects[itrei].obj, obj_three.transform.position, Quaternion.identity);
                    trei.GetComponent<GiftItem>().SetScale();
                    trei.GetComponent<GiftItem>().SetOffset();
                    pushup(trei, obj_three.transform);
                    break;
            }
            // Clicking never removes an entry, so this stops heart generation only when the round
            // began with an empty pool.
            if(objects.Count == 0)
            {
                GameManager.Instance.StopGenerateHearts();
            }
        }

        public void Chose(int val)
        {
            SaveManager.Instance.SaveGame();
            SoundManager.Instance.Play(SoundManager.SoundType.Effect, "Select_Fish_Tank_Prize");
            
            switch (val)
            {
                // Records the id only for destroyOnSelect entries. GiftItem prizes and names
                // containing "Flower" get particles parented to them and fly to the place whose ob
                // matches the prefab. The entry is removed only after the loop has finished
                // reading objects[iunu]. Entries without destroyOnSelect stay in the pool.
                case 1:
                    if (objects[iunu].destroyOnSelect)
                    {
                        GameManager.Instance.UnlockedItemsID.Add(objects[iunu].id);
                        SaveManager.Instance.SaveGame();

                        if (unu.GetComponent<GiftItem>() || unu.name.Contains("Flower"))
                        {
                            foreach (GiftPlace g in GameManager.Instance.Places)
                            {
                                if (g.ob == objects[iunu].obj)
                                {
                                    GameObject pa = Instantiate(Particles);
                                    pa.transform.parent = unu.transform;
                                    pa.transform.localPosition = Vector3.zero;
                                    g.Bring(unu, objects[iunu].obj, false);
                                    SoundManager.Instance.Play(SoundManager.SoundType.Effect, "selected_gift_flying_to_place");
                                    SoundManager.Instance.Play(SoundManager.SoundType.Effect, "gift_selected");
                                }
                            }
                        }
                        objects.RemoveAt(iunu);
                    }
                    // Detaching the kept prize keeps it visible after the manager deactivates
                    // below, because deactivating a parent hides its children.
                    unu.transform.parent = null;
                    var star = unu.GetComponent<StarItem>();
                    if (star != null) star.StarGo();
                    // The reveals in the other slots are destroyed; a slot that was never clicked
                    // has a null field and is skipped.
                    if (doi != null)
                    {
                        Destroy(doi);
                    }
                    if (trei != null)
                    {
                        Destroy(trei);
                    }
                    break;
                case 2:
                    if (objects[idoi].destroyOnSelect)
                    {
                        GameManager.Instance.UnlockedItemsID.Add(objects[idoi].id);
                        SaveManager.Instance.SaveGame();

                        if (doi.GetComponent<GiftItem>() || doi.name.Contains("Flower"))
                        {
                            foreach (GiftPlace g in GameManager.Instance.Places)
                            {
                                if (g.ob == objects[idoi].obj)
                                {
                                    GameObject pa = Instantiate(Particles);
                                    pa.transform.parent = doi.transform;
                                    pa.transform.localPosition = Vector3.zero;
                                    g.Bring(doi, objects[idoi].obj, false);
                                    SoundManager.Instance.Play(SoundManager.SoundType.Effect, "selected_gift_flying_to_place");
                                    SoundManager.Instance.Play(SoundManager.SoundType.Effect, "gift_selected");
                                }
                            }
                        }
                        objects.RemoveAt(idoi);
                    }
                    doi.transform.parent = null;
                    var star1 = doi.GetComponent<StarItem>();
                    if (star1 != null) star1.StarGo();
                    if (unu != null)
                    {
                        Destroy(unu);
                    }
                    if (trei != null)
                    {
                        Destroy(trei);
                    }
                    break;
                case 3:
                    if (objects[itrei].destroyOnSelect)
                    {
                        GameManager.Instance.UnlockedItemsID.Add(objects[itrei].id);
                        SaveManager.Instance.SaveGame();

                        if (trei.GetComponent<GiftItem>() || trei.name.Contains("Flower"))
                        {
                            foreach (GiftPlace g in GameManager.Instance.Places)
                            {
                                if (g.ob == objects[itrei].obj)
                                {
                                    GameObject pa = Instantiate(Particles);
                                    pa.transform.parent = trei.transform;
                                    pa.transform.localPosition = Vector3.zero;
                                    g.Bring(trei, objects[itrei].obj, false);
                                    SoundManager.Instance.Play(SoundManager.SoundType.Effect, "selected_gift_flying_to_place");
                                    SoundManager.Instance.Play(SoundManager.SoundType.Effect, "gift_selected");
                                }
                            }
                        }
                        objects.RemoveAt(itrei);
                    }
                    trei.transform.parent = null;
                    var star3 = trei.GetComponent<StarItem>();
                    if (star3 != null) star3.StarGo();
                    if (unu != null)
                    {
                        Destroy(unu);
                    }
                    if (doi != null)
                    {
                        Destroy(doi);
                    }
                    break;
            }
            // Resets every slot to empty, so the duplicate checks in the next round's Click ignore
            // the prizes of this round.
            unu = null;
            doi = null;
            trei = null;
            iunu = -1;
            idoi = -1;
            itrei = -1;
            gameObject.SetActive(false);
            // Once the pool is used up, hearts that are still out are hidden and forgotten.
            if(objects.Count == 0)
            {
                HideAllHearts();
            }
            // Each kept prize costs 7 hearts. Starting from 15 leaves 8, so the bar animates again
            // if prizes remain; starting from 10 leaves 3, so it only refreshes.
            GameManager.Instance.HeartsCollected -= 7;
            SaveManager.Instance.SaveGame();

            if (GameManager.Instance.HeartsCollected >= 7 && Instance.objects.Count > 0)
            {
                Giftbar.Instance.Animate();
            }
            Giftbar.Instance.UpdateHearts();

            if(objects.Count == 0)
            {
                GameManager.Instance.StopGenerateHearts();
            }
        }
        /// <summary>
        /// Hides every tracked heart, then empties the list so later code does not work on hidden
        /// hearts.
        /// </summary>
        public void HideAllHearts()
        {
            foreach (HeartItem it in GameManager.Instance.heartsList)
            {
                it.HideHeart();
            }
            GameManager.Instance.heartsList.Clear();
        }
    }
}
