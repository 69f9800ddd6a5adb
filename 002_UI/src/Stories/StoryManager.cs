/*
 * Keeps one StorySection for each story section id the local player holds, starts those valid for
 * the current location, and advances them every frame. Loading waits for the player, then for
 * story images and pages, then rebuilds the sections. UI state changes and named dialog openings
 * and closings become string story events raised through StoryEvent. Step events from sections are
 * re-raised and sent to analytics. A completing step can complete its section, which queues the
 * section for removal, calls the campaign service, updates the player and reloads. Removal is
 * deferred until after the per-frame loop, so the dictionary is never changed while it is being
 * iterated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dungeons;
using Foundation;
using Service;
using UI;
using UnityEngine;

namespace Stories
{
    public class StoryManager : Singleton<StoryManager>
    {
        /// <summary>
        /// The enum name is appended to this prefix. For example, the Equip state produces the
        /// event "UIStateEquip".
        /// </summary>
        public const string UIStateEventPrefix    = "UIState";
        
        private const string DialogOpenedEventPrefix = "DialogOpened";
        private const string DialogClosedEventPrefix = "DialogClosed";
        
        public Camera PageCamera;
        
        public delegate void StoryEventHandler(string type, double value);
        public event StoryEventHandler StoryEvent;

        public delegate void StoryStepEventHandler(StorySection section, StoryStep step);
        public event StoryStepEventHandler StepBeginEvent;
        public event StoryStepEventHandler StepCompleteEvent;
        public event StoryStepEventHandler StepTerminatedEvent;

        public delegate void StorySectionEventHandler();
        public event StorySectionEventHandler SectionCompleteEvent;

        /// <summary>
        /// Completion source for the most recent CompleteStorySection call. Each call replaces it,
        /// and Busy reads it.
        /// </summary>
        private TaskCompletionSource<Proto.Void> tcs;
        
        /// <summary>
        /// Keyed by section id. Only ids from the player's data are added, and only when the
        /// section is in location or a dungeon is still loading.
        /// </summary>
        private Dictionary<int, StorySection> sections = new Dictionary<int, StorySection>();

        public bool Loaded { get; private set; }
        public StoryImages Images { get; private set; }
        public StoryPages Pages { get; private set; }

        /// <summary>
        /// Returns the first in-location section that adds player characters, in dictionary order,
        /// or null if there is none.
        /// </summary>
        public StorySection CharacterCreationSection
        {
            get
            {
                foreach (var section in sections.Values)
                {
                    if (section.InLocation && section.Data.addPlayerCharacters > 0)
                    {
                        return section;
                    }
                }

                return null;
            }
        }

        public HashSet<int> UITargetItemIds { get; private set; }
        
        public bool IsUIElementActive
        {
            get
            {
                return sections.Values.Any(section => section.IsUIElementActive);
            }
        }
        
        public bool HasTap
        {
            get
            {
                return sections.Values.Any(section => section.HasTap);
            }
        }
        
        public bool ShowPageAfterVictory
        {
            get
            {
                return sections.Values.Any(section => section.ShowPageAfterVictory);
            }
        }

        public bool Busy
        {
            get
            {
                // True while the task from the latest completion reports running. It is false
                // before any completion has been started.
                return tcs != null && tcs.Task != null && tcs.Task.IsRunning;
            }
        }

        public bool CanSkipPage
        {
            get
            {
                // Skipping needs an active page that is not on its last step and that names a
                // positive step id to jump to.
                return Pages.IsPageActive && !Pages.IsPageOnLastStep && Pages.ActivePage.SkipToStepId > 0;
            }
        }
        
        private Dictionary<string, UI.StoryUITarget> uiTargets = new Dictionary<string, UI.StoryUITarget>();

        /// <summary>
        /// Section ids queued by CompleteStorySection. They are applied by RemovePendingSections
        /// after the update loop.
        /// </summary>
        private List<int> sectionsPendingRemoval = new List<int>();
        
        private void Start()
        {
            Initialize();
        }

        private void Update()
        {
            // A section update can reach CompleteStorySection through OnStepComplete. That is safe
            // because completion only queues the id instead of removing it here.
            foreach (var section in sections.Values)
            {
                section.Update(Time.deltaTime);
            }
            
            RemovePendingSections();
        }

        public void SendStoryEvent(string type, double value = 0)
        {
            if (StoryEvent != null)
            {
                StoryEvent(type, value);
            }
        }

        public void AddUITarget(UI.StoryUITarget target)
        {
            // The first target registered under a name is kept; later ones with the same name are
            // ignored with a warning.
            if (uiTargets.ContainsKey(target.Name))
            {
                Debug.LogWarning("Story UI target " + target.Name + " already exists");
                return;
            }
            
            uiTargets.Add(target.Name, target);
        }

        public void RemoveUITarget(UI.StoryUITarget target)
        {
            // Removal goes by name only, so it drops whichever target is registered under that
            // name.
            uiTargets.Remove(target.Name);
        }

        public UI.StoryUITarget GetUITarget(string name)
        {
            if (!uiTargets.ContainsKey(name))
            {
                return null;
            }

            return uiTargets[name];
        }

        public bool HasUIElementTarget(string target)
        {
            foreach (var section in sections.Values)
            {
                if (section.HasUIElementTarget(target))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Order matters: tracking, queued removal, a new completion source and the event all
        /// happen before the server call. The returned task completes only after the player data
        /// has been updated, and faults when the server call fails.
        /// </summary>
        public Task<Proto.Void> CompleteStorySection(int sectionId, Proto.CompleteStorySection completeStorySection)
        {
            TrackCompleteSection(sectionId);
            
            sectionsPendingRemoval.Add(sectionId);
            
            tcs = new TaskCompletionSource<Proto.Void>();
            
            if (SectionCompleteEvent != null)
            {
                SectionCompleteEvent();
            }

            ServiceManager.Instance.Campaign.CompleteStorySection(sectionId, completeStorySection).ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    // The caller sees the failure before Load runs.
                    tcs.SetException(t.Exception);

                    // Rebuilds the sections, restoring the one queued for removal.
                    Load();
                    return;
                }

                PlayerManager.Instance.UpdatePlayer(t.Result).ContinueWith(t2 =>
                {
                    // The task completes only after UpdatePlayer has finished, so the reload reads
                    // the updated player.
                    tcs.SetResult(new Proto.Void());

                    Load();
                    return;
                });

                return;
            });

            return tcs.Task;
        }

        public bool IsSectionInLocation(Proto.StorySection section)
        {
            // A locationId of 0 means the section is valid anywhere. Otherwise a dungeon must
            // exist with a matching LocationId. For example, locationId 3 with no dungeon gives
            // false.
            return section.locationId == 0 || (DungeonManager.HasExistingInstance && section.locationId == DungeonManager.Instance.LocationId);
        }

        public void SkipPage()
        {
            if (!Pages.IsPageActive)
            {
                return;
            }
            
            // Both ids are read before Pages.SkipPage runs, so the values come from the page being
            // skipped.
            var sectionId = Pages.ActivePage.SectionId;
            var stepId = Pages.ActivePage.SkipToStepId;

            Pages.SkipPage();

            if (!sections.ContainsKey(sectionId))
            {
                return;
            }

            // A skip target of zero or less skips the page but leaves the section's steps
            // unchanged.
            if (stepId <= 0)
            {
                return;
            }

            sections[sectionId].SkipToStep(stepId);
        }

        private void OnStepBegin(StorySection section, StoryStep step)
        {
            if (StepBeginEvent != null)
            {
                StepBeginEvent(section, step);
            }
        }

        private void OnStepComplete(StorySection section, StoryStep step)
        {
            TrackCompleteStep(section, step);
            
            if (StepCompleteEvent != null)
            {
                StepCompleteEvent(section, step);
            }

            // A section that adds player characters is not completed here with an empty request;
            // only other sections complete themselves automatically.
            if (step.Data.completeSection && section.Data.addPlayerCharacters <= 0)
            {
                CompleteStorySection(section.Data.id, new Proto.CompleteStorySection());
            }
        }

        private void OnStepTerminated(StorySection section, StoryStep step)
        {
            if (StepTerminatedEvent != null)
            {
                StepTerminatedEvent(section, step);
            }
        }

        private void OnDungeonLoaded()
        {
            // Unsubscribes first so that this handler begins the sections only once per deferral.
            DungeonManager.Instance.LoadedEvent -= OnDungeonLoaded;

            BeginSections();
        }

        private void OnUIStateChanged(UIController controller)
        {
            SendStoryEvent(UIStateEventPrefix + controller.CurrentState.ToString());
        }

        private void OnDialogOpened(DialogModel dialog)
        {
            if(!string.IsNullOrEmpty(dialog.Name))
            {
                SendStoryEvent(DialogOpenedEventPrefix + dialog.Name);
            }
        }

        private void OnDialogClosed(DialogModel dialog)
        {
            if(!string.IsNullOrEmpty(dialog.Name))
            {
                SendStoryEvent(DialogClosedEventPrefix + dialog.Name);
            }
        }

        private void Initialize()
        {
            Images = new StoryImages();
            Pages = new StoryPages();

            // If the player wait faults, no sections are built and Loaded stays false.
            PlayerManager.Instance.WhenReady().ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    return;
                }
                
                PopulateUITargetItemIds();
                
                Load();
                return;
            });

            // Handlers are attached only to a UI controller and dialog manager that already exist
            // when Initialize runs.
            if (UIController.HasInstance)
            {
                UIController.Instance.StateChangedEvent += OnUIStateChanged;
            }

            if (DialogManager.HasInstance)
            {
                DialogManager.Instance.Opened += OnDialogOpened;
                DialogManager.Instance.Closed += OnDialogClosed;
            }
        }

        private void Load()
        {
            var loads = new List<Task>();

            loads.Add(Images.Load());
            loads.Add(Pages.Load());

            Task.WhenAll(loads).ContinueWith(t =>
            {
                var player = PlayerManager.Instance.LocalPlayer;

                // The section set is rebuilt from the player's current list, so a section removed
                // after completion comes back if its id is still listed.
                sections.Clear();

                foreach (var sectionId in player.Data.storySectionIds)
                {
                    CreateSection(sectionId);
                }

                BeginSections();

                Loaded = true;
                
                return;
            });
        }

        private void CreateSection(int id)
        {
            if (sections.ContainsKey(id))
            {
                return;
            }

            var data = ContentManager.Instance.Content.StorySections[id];

            // While a dungeon is still loading, the location is checked when the sections begin.
            if (!IsSectionInLocation(data) && !(DungeonManager.HasExistingInstance && !DungeonManager.Instance.Loaded))
            {
                return;
            }

            var section = new StorySection(data);

            sections[id] = section;
        }

        private void BeginSections()
        {
            var cheatOptions = EditorCheatOptions.Saved();
            
            // With this option set, sections are created but none of them begin.
            if (cheatOptions.SkipTutorial)
            {
                return;
            }

            // While a dungeon is loading, starting waits for its LoadedEvent. OnDungeonLoaded then
            // calls this method again.
            if (DungeonManager.HasExistingInstance && !DungeonManager.Instance.Loaded)
            {
                DungeonManager.Instance.LoadedEvent += OnDungeonLoaded;
                return;
            }
            
            foreach (var section in sections.Values)
            {                               
                // Sections kept during a dungeon load are filtered by location here.
                if (!section.InLocation)
                {
                    continue;
                }

                section.StepBeginEvent += OnStepBegin;
                section.StepCompleteEvent += OnStepComplete;
                section.StepTerminatedEvent += OnStepTerminated;
                section.Begin();
            }
        }

        private void PopulateUITargetItemIds()
        {
            // The constant comes as numbers and is cast to int item ids.
            var array = ContentManager.Instance.Content.GetNumericArrayConstant("STORY_UI_TARGET_ITEM_IDS");
            
            UITargetItemIds = new HashSet<int>();

            foreach (var itemId in array)
            {
                UITargetItemIds.Add((int)itemId);
            }
        }

        private void RemovePendingSections()
        {
            if (sectionsPendingRemoval.Count <= 0)
            {
                return;
            }
            
            foreach (var sectionId in sectionsPendingRemoval)
            {
                sections.Remove(sectionId);
            }
            
            sectionsPendingRemoval.Clear();
        }

        private void TrackCompleteSection(int sectionId)
        {
            var data = ContentManager.Instance.Content.StorySections[sectionId];

            // Only sections whose data has track set are reported.
            if(data.track == false)
            {
                return;
            }
            
            var parameters = new AnalyticsParameter[]
            {
                new AnalyticsParameter()
                {
                    Name = "SectionId",
                    Value = data.id.ToString(),

                    UnityAnalytics = true
                }
            };
            
            AnalyticsManager.Instance.CustomEvent("Story", "CompleteSection", parameters);
        }

        private void TrackCompleteStep(StorySection section, StoryStep step)
        {
            // A step is reported only when both its section and the step itself have track set.
            if (section.Data.track == false)
            {
                return;
            }
            
            if(step.Data.track == false)
            {
                return;
            }

            var parameters = new AnalyticsParameter[]
            {
                new AnalyticsParameter()
                {
                    Name = "SectionId",
                    Value = section.Data.id.ToString(),

                    UnityAnalytics = true
                },
                
                new AnalyticsParameter()
                {
                    Name = "StepId",
                    Value = step.Data.id.ToString(),

                    UnityAnalytics = true
                }
            };
            
            AnalyticsManager.Instance.CustomEvent("Story", "CompleteStep", parameters);
        }
    }
}
