/*
 * Runs one story section as a set of steps built from its data and keyed by step id. Begin starts
 * the first step. When a step completes, the section terminates the steps listed in its
 * completeTerminateStepIds, raises StepCompleteEvent, and then begins its nextStepIds, so several
 * steps can be active at once. Steps begun or ended during a frame are staged in addSteps and
 * removeSteps and merged into activeSteps at the start of the next Update. This keeps the active
 * list unchanged while steps are being updated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Foundation;
using Service;
using UnityEngine;

namespace Stories
{
    public class StorySection
    {
        public delegate void StorySectionEventHandler(StorySection section, StoryStep step);
        public event StorySectionEventHandler StepBeginEvent;
        public event StorySectionEventHandler StepCompleteEvent;
        public event StorySectionEventHandler StepTerminatedEvent;

        public Proto.StorySection Data { get; private set; }

        /// <summary>
        /// Worked out again on each read, so it follows the current dungeon's location.
        /// </summary>
        public bool InLocation
        {
            get
            {
                return StoryManager.Instance.IsSectionInLocation(Data);
            }
        }
        
        public bool PreviouslyCompleted
        {
            get
            {
                return PlayerManager.Instance.LocalPlayer.CompletedStorySectionIds.Contains(Data.id);
            }
        }

        public bool ShowPageAfterVictory
        {
            get
            {
                return activeSteps.Any(step => step.ShowPageAfterVictory);
            }
        }
        
        public bool IsUIElementActive
        {
            get
            {
                return activeSteps.Any(step => step.IsUIElementActive);
            }
        }
        
        public bool HasTap
        {
            get
            {
                return activeSteps.Any(step => step.HasTap);
            }
        }
        
        private Dictionary<int, StoryStep> steps = new Dictionary<int, StoryStep>();
        /// <summary>
        /// Changed only in UpdatePendingSteps; the other code adds to addSteps or removeSteps
        /// instead.
        /// </summary>
        private List<StoryStep> activeSteps = new List<StoryStep>();
        
        private List<StoryStep> addSteps = new List<StoryStep>();
        private List<StoryStep> removeSteps = new List<StoryStep>();
        
        public StorySection(Proto.StorySection data)
        {
            Data = data;

            PopulateSteps();
        }

        public void Begin()
        {
            BeginStep(Data.firstStepId);
        }

        public void Update(float dt)
        {
            UpdatePendingSteps();
            
            foreach (var step in activeSteps)
            {
                step.Update(dt);
            }
        }

        /// <summary>
        /// Checks both active and newly begun steps, and also each step's direct next steps (one
        /// level deep). A target needed by an upcoming step therefore counts too.
        /// </summary>
        public bool HasUIElementTarget(string target)
        {
            foreach (var step in activeSteps)
            {
                if (step.HasUIElementTarget(target) || HasUIElementTarget(target, step.Data.nextStepIds))
                {
                    return true;
                }
            }

            foreach (var step in addSteps)
            {
                if (step.HasUIElementTarget(target) || HasUIElementTarget(target, step.Data.nextStepIds))
                {
                    return true;
                }
            }

            return false;
        }

        public void SkipToStep(int id)
        {
            // TerminateStep only stages removals, so iterating activeSteps here is safe. Steps
            // begun earlier in the same frame are still in addSteps and are not terminated.
            foreach (var step in activeSteps)
            {
                TerminateStep(step.Data.id);
            }

            BeginStep(id);
        }

        private void OnStepComplete(StoryStep step)
        {
            // Unsubscribes so that each begin is completed only once; BeginStep subscribes again
            // if the step restarts.
            step.CompleteEvent -= OnStepComplete;

            removeSteps.Add(step);

            TerminateSteps(step.Data.completeTerminateStepIds);

            if (StepCompleteEvent != null)
            {
                StepCompleteEvent(this, step);
            }

            // Next steps begin after the terminations, so a next step that is also listed for
            // termination still starts.
            BeginSteps(step.Data.nextStepIds);
        }

        private void PopulateSteps()
        {
            foreach (var data in Data.steps)
            {
                steps[data.id] = new StoryStep(data, this);
            }
        }

        private void BeginSteps(List<int> ids)
        {
            foreach (var id in ids)
            {
                BeginStep(id);
            }
        }

        private void BeginStep(int id)
        {
            if (!steps.ContainsKey(id))
            {
                Debug.LogWarning("Step with ID " + id + " not found in section with ID " + Data.id);
                return;
            }

            var step = steps[id];

            // Removing before adding prevents a double subscription when a step is begun again.
            step.CompleteEvent -= OnStepComplete;
            step.CompleteEvent += OnStepComplete;
            step.Begin();

            // A step that stays inactive after Begin is not tracked, and no begin event is raised
            // for it.
            if (!step.Active)
            {
                return;
            }

            addSteps.Add(step);

            if (StepBeginEvent != null)
            {
                StepBeginEvent(this, step);
            }
        }

        private void TerminateSteps(List<int> ids)
        {
            foreach (var id in ids)
            {
                TerminateStep(id);
            }
        }

        private void TerminateStep(int id)
        {            
            if (!steps.ContainsKey(id))
            {
                Debug.LogWarning("Step with ID " + id + " not found in section with ID " + Data.id);
                return;
            }

            var step = steps[id];

            // Inactive steps are ignored, so terminating an id that is already finished does
            // nothing.
            if (!step.Active)
            {
                return;
            }

            step.Terminate();

            // Termination cascades to the steps listed in this step's completeTerminateStepIds.
            TerminateSteps(step.Data.completeTerminateStepIds);

            removeSteps.Add(step);

            if (StepTerminatedEvent != null)
            {
                StepTerminatedEvent(this, step);
            }
        }

        private void UpdatePendingSteps()
        {
            // Additions are applied before removals, so a step begun and terminated in the same
            // frame ends up inactive.
            foreach (var step in addSteps)
            {
                activeSteps.Add(step);
            }

            foreach (var step in removeSteps)
            {
                activeSteps.Remove(step);
            }

            removeSteps.Clear();
            addSteps.Clear();
        }

        private bool HasUIElementTarget(string target, IEnumerable<int> ids)
        {
            // Only the steps named by ids are checked, not the steps that follow them.
            return ids.Select(id => steps[id]).Any(step => step.HasUIElementTarget(target));
        }
    }
}
