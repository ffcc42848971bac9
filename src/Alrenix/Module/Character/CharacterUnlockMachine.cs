/*
 * Runs the character-unlock screen in one of two ways: a prize wheel whose pin spins into a
 * category, or a present that opens to show the unlocked character's model while a category strip
 * scrolls. Both ways set IsActive and end by showing CharacterManager.UnlockedCharacter. After one
 * second a mouse click can close the screen, and if no click comes the screen closes itself after
 * DelayAfterEnd seconds. isWaitingForClose is shared between Update and the coroutines, and
 * whoever closes clears it first, so only one of them closes. CloseMenu destroys the spawned model
 * and particles and hides the first child that OpenMenu showed.
 */
using Alrenix.Framework.Events;
using Alrenix.Framework.Utility;
using Alrenix.Module.Character;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Alrenix.Module.Character
{
    public class CharacterUnlockMachine : Singleton<CharacterUnlockMachine>
    {
        protected override void AwakeSingleton()
        {
            // Created here because PresentAnimationRoutine adds to this list and CloseMenu walks
            // through it; it holds the particle copies for the current reveal until CloseMenu
            // destroys them.
            UnlockedParticles = new List<GameObject>();
        }

        public Transform childTransform;

        public GameObject CirclePrefab;
        public Transform CircleFillTransform;
        public Transform CirclePinTransform;
        public GameObject CharacterImage;

        public Text categoryText;
        public Text characterText;

        public Transform PresentTransform;
        public Transform PlayerHolder;
        public Transform CategoryTransform;
        public Transform CategoryTransformDuplicate;

        public GameObject[] PresentParticles;

        private bool isWaitingForClose = false;

        public bool LoggingEnabled = false;

        public float DelayAfterEnd = 5f;

        /// <summary>
        /// Start and end angle in degrees of each category on the wheel, indexed like
        /// CharacterSettings.Categories; null until SpinPin first calls AssembleWheel.
        /// </summary>
        private float[] minRot;
        private float[] maxRot;

        List<GameObject> UnlockedParticles;
        /// <summary>
        /// Model instance spawned under PlayerHolder for the reveal and destroyed by CloseMenu.
        /// </summary>
        GameObject UnlockedMesh;

        [HideInInspector]
        public bool IsActive = false;

        private void Start()
        {
            
        }

        private void Update()
        {
            // Clicks count only after the one-second pause that follows a spin or reveal. Clearing
            // the flag first makes the coroutine's pending timeout skip its own CloseMenu.
            if (Input.GetMouseButtonDown(0) && isWaitingForClose)
            {
                isWaitingForClose = false;
                CloseMenu();
            }

        }

        public bool IsAvailable()
        {
            return this.gameObject.activeInHierarchy;
        }

        public void OpenMenu()
        {
            // Shows the first child, which is the same object CloseMenu hides.
            this.transform.GetChild(0).gameObject.SetActive(true);
        }

        private void CloseMenu()
        {
            if(UnlockedMesh != null)
            {
                GameObject.Destroy(UnlockedMesh);
            }

            foreach (GameObject go in UnlockedParticles)
            {
                GameObject.Destroy(go);
            }
            UnlockedParticles.Clear();

            this.transform.GetChild(0).gameObject.SetActive(false);
            CharacterImage.SetActive(false);
            IsActive = false;
        }

        public void DoUnlockAnimation(int category)
        {
            DoPresentAnimation();
        }

        public void SpinPin(int catToSpinFor)
        {
            Debug.Log("Spin to win!");
            IsActive = true;
            // The wheel is built once, on the first spin; later spins reuse the same ranges and
            // slices.
            if (minRot == null)
            {
                AssembleWheel();
            }
            // 3600 adds ten full turns, then a random angle inside the target's range, minus the
            // current angle, so the pin stops inside that range wherever it started. Example: pin
            // at 90, range 0–120, random 60: 3600 + 60 − 90 = 3570, and 90 + 3570 = 3660, which is
            // 60 once the ten turns are removed.
            float degrees = 3600 + Random.Range(minRot[catToSpinFor],maxRot[catToSpinFor]) - CirclePinTransform.localEulerAngles.z;
            LogString("Spinning: "+degrees.ToString() + "/" + (degrees % 360));
            Spin(degrees);
        }

        Coroutine spinc;

        private void Spin(float degrees)
        {
            // GetComponentsInChildren without includeInactive skips Images on inactive objects, so
            // only active ones are switched on here.
            foreach(Image i in this.GetComponentsInChildren<Image>())
            {
                i.enabled = true;
            }

            // Stopping an earlier spin keeps two coroutines from rotating the pin at the same
            // time.
            if (spinc != null)
                StopCoroutine(spinc);
            spinc = StartCoroutine(SpinCoroutine(degrees));
        }

        private IEnumerator SpinCoroutine(float degrees)
        {
            float time = 100;
            // 6000 nominal steps: 60 per unit of time, with a time of 100.
            int iterationCount = (int)((60 * time));

            float iterationStep = degrees / iterationCount;


            // Each pass moves i forward by floor(sqrt(6001 − i)) and rotates the pin by that many
            // steps. The first frame therefore turns 77 steps and the last frames turn 1, which
            // slows the pin. The increments add up to exactly 6000, so the pin turns by degrees in
            // total.
            for (int i = 0; i < iterationCount; i += (int)Mathf.Sqrt(iterationCount + 1 - i))
            {
                int stepsAtOnce = (int)Mathf.Sqrt(iterationCount + 1 - i);
                CirclePinTransform.Rotate(0,0,iterationStep*stepsAtOnce);

                // The label tracks whichever slice the pin currently points into.
                UpdateCategoryText();
                yield return new WaitForEndOfFrame();
            }
            spinc = null;
            OnSpinEnd();
            // For one second clicks are ignored; after that a click closes the screen. With
            // DelayAfterEnd at 5, the screen closes by itself 5 seconds after the pin stops.
            yield return new WaitForSeconds(1f);
            isWaitingForClose = true;
            yield return new WaitForSeconds(DelayAfterEnd-1f);
            // If this is false, Update has already closed the screen on a click.
            if(isWaitingForClose)
            {
                isWaitingForClose = false;
                CloseMenu();
            }
        }

        void UpdateCategoryText()
        {
            // localEulerAngles.z is normally already in 0–360; this shift covers a negative value.
            float transformAngle = CirclePinTransform.transform.localEulerAngles.z;
            if (transformAngle < 0)
                transformAngle += 360;
            int catId = -1;
            // Picks the first category whose open range holds the angle. Excluded categories have
            // zero-width ranges, so they never match.
            for(int i = 0; i < minRot.Length; ++i)
            {
                if (minRot[i] < transformAngle && transformAngle < maxRot[i])
                {
                    catId = i;
                    break;
                }
            }
            categoryText.text = Singleton<CharacterManager>.Instance.CharacterSettings.Categories[catId].Name;
            categoryText.color = Singleton<CharacterManager>.Instance.CharacterSettings.Categories[catId].Color;
        }

        void OnSpinEnd()
        {
            // The final labels come from UnlockedCharacter, not from the slice the pin stopped on.
            categoryText.text = Singleton<CharacterManager>.Instance.UnlockedCharacter.Category;
            categoryText.color = Singleton<CharacterManager>.Instance.CharacterSettings.Categories[Singleton<CharacterManager>.Instance.UnlockedCharacter.CategoryInt].Color;
            characterText.text = Singleton<CharacterManager>.Instance.UnlockedCharacter.Name;
            CharacterImage.GetComponent<Image>().sprite = Singleton<CharacterManager>.Instance.UnlockedCharacter.GetPreviewImage();
            CharacterImage.SetActive(true);
        }

        public void DoPresentAnimation()
        {
            // The two coroutines run side by side, so the category strip scrolls while the present
            // opens.
            StartCoroutine(PresentAnimationRoutine());
            StartCoroutine(CategoryRoutine());
        }

        public IEnumerator CategoryRoutine()
        {
            int category = Singleton<CharacterManager>.Instance.UnlockedCharacter.CategoryInt;
            // Strip entries are 130 units apart and the strip repeats every 390 units (three
            // entries). Example: category 2 gives 4390, and 4390 % 390 = 100, so the strip ends at
            // y = 225. The duplicate sits 390 lower and fills the gap when the first copy wraps.
            float resultPos = 4650 - 130 * category;
            float time = 70;
            int iterationCount = (int)((60 * time));

            float iterationStep = resultPos / iterationCount;

            float totalStep = 0;
            // Uses the same square-root stepping as SpinCoroutine over 4200 steps. The increments
            // add up to exactly 4200, so totalStep ends at resultPos.
            for (int i = 0; i < iterationCount; i += (int)Mathf.Sqrt(iterationCount + 1 - i))
            {
                int stepsAtOnce = (int)Mathf.Sqrt(iterationCount + 1 - i);
                totalStep += iterationStep * stepsAtOnce;
                CategoryTransform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 325 - totalStep % 390);
                CategoryTransformDuplicate.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 325 - totalStep % 390 - 390);
                // Waits for the physics step rather than a rendered frame, so scroll speed follows
                // the fixed timestep.
                yield return new WaitForFixedUpdate();
            }
        }

        public IEnumerator PresentAnimationRoutine()
        {
            IsActive = true;
            // Cleared so the name appears only after the 3-second opening.
            characterText.text = string.Empty;
            PresentTransform.gameObject.SetActive(true);
            PresentTransform.GetComponent<DOTweenAnimation>().DORestart();
            AudioController._.CharacterUnlockReveal();
            yield return new WaitForSeconds(3);
            AudioController._.CharacterUnlockCelebration();

            characterText.text = Singleton<CharacterManager>.Instance.UnlockedCharacter.Name;
            PresentTransform.gameObject.SetActive(false);

            // The model is spawned as a child of PlayerHolder, reset to unit scale at the origin,
            // then turned 180 degrees about Y.
            UnlockedMesh = GameObject.Instantiate(Singleton<CharacterManager>.Instance.UnlockedCharacter.Model, PlayerHolder);
            UnlockedMesh.SetActive(true);
            UnlockedMesh.transform.localScale = Vector3.one;
            UnlockedMesh.transform.localPosition = new Vector3(0, 0, 0);
            UnlockedMesh.transform.Rotate(0, 180, 0);

            UnlockedMesh.GetComponent<Animator>().Play("Victory");

            //Particles
            foreach(GameObject go in PresentParticles)
            {
                GameObject newpart = GameObject.Instantiate(go, PresentTransform.parent);
                newpart.SetActive(true);
                // The copy's local position is taken from the template's world position.
                newpart.transform.localPosition = go.transform.position;
                newpart.transform.localScale = go.transform.localScale;
                foreach(ParticleSystem ps in newpart.GetComponentsInChildren<ParticleSystem>())
                {
                    ps.Play();
                }
                // Kept in the list so CloseMenu can destroy it.
                UnlockedParticles.Add(newpart);
            }

            PlayerHolder.GetComponent<DOTweenAnimation>().DORestart();
            yield return new WaitForSeconds(1);
            // Same click window and timeout as at the end of SpinCoroutine.
            isWaitingForClose = true;
            yield return new WaitForSeconds(DelayAfterEnd-1f);
            if(isWaitingForClose)
            {
                isWaitingForClose = false;
                CloseMenu();
            }
        }

        private void AssembleWheel()
        {
            // Each included category is sized by its unlock count, with a minimum of 1; excluded
            // categories get size 0. The sizes are then laid around 360 degrees in category order.
            int count = Singleton<CharacterManager>.Instance.CharacterSettings.Categories.Length;
            minRot = new float[count];
            maxRot = new float[count];
            float[] catSizes = new float[count];
            float totalSize = 0;
            for (int i = 0; i < count; ++i)
            {
                if(Singleton<CharacterManager>.Instance.CharacterSettings.Categories[i].IncludeInUnlockingMachine == false)
                {
                    catSizes[i] = 0;
                    continue;
                }
                catSizes[i] = Singleton<CharacterManager>.Instance.GetTotalUnlocksForCategory(i);
                if (catSizes[i] <= 0)
                    catSizes[i] = 1;
                LogString("Category "+i+" has a size of "+ catSizes[i]);
                totalSize += catSizes[i];
            }
            LogString("Total size: "+totalSize);
            float sum = 0;
            for (int i = 0; i < count; ++i)
            {
                // Example: sizes 2, 1 and 1 out of 4 give ranges 0–180, 180–270 and 270–360, and
                // slice fills of 0.5, 0.75 and 1.
                float degree = catSizes[i] / totalSize;
                minRot[i] = 360 * sum;
                GameObject newCircle = GameObject.Instantiate(CirclePrefab, CircleFillTransform);
                newCircle.transform.localScale = Vector3.one;
                newCircle.name = "SpinSlice" + i;
                newCircle.transform.localPosition = new Vector3(0, 0, 0);
                newCircle.GetComponent<Image>().fillAmount = degree + sum;
                newCircle.GetComponent<Image>().color = Singleton<CharacterManager>.Instance.CharacterSettings.Categories[i].Color;
                // Each new slice has a larger fill and is moved to the first sibling position, so
                // it draws behind the earlier slices and only its own wedge stays visible.
                newCircle.transform.SetSiblingIndex(0);
                sum += degree;
                maxRot[i] = 360 * sum;
                LogString("Rotation range: " + minRot[i] + " - " + maxRot[i]);
            }

            // Stays hidden until OnSpinEnd shows it.
            CharacterImage.SetActive(false);
        }

        private void LogString(string str)
        {
            if(LoggingEnabled)
                Debug.Log(str);
        }
    }
}
