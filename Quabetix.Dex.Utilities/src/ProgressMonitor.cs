using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Quabetix.Dex.Utilities {

    /// <summary>
    /// Tracks progress as a percentage plus a time estimate in seconds and forwards changes to its
    /// delegate; a parent monitor combines its submonitors weighted by their estimates.
    /// </summary>
    public class ProgressMonitor : ProgressMonitorDelegate {
        public EState m_state = EState.WAITING;
        public double m_estimate = 0; // estimated total time during execution

        public string m_name = "undefined"; // static name, same for the whole execution
        public string m_repr = "undefined"; // progress may change this string
        public double m_percent = 0; // Calculated
        /// <summary>
        /// Index into the parent's lists; set only by AddSub, so a root monitor reports with id 0.
        /// </summary>
        private int m_id; // This submonitors id within the delegate
        private ProgressMonitorDelegate m_delegate; // Where to send updates to
        private List<ProgressMonitor> m_submonitors; // Multiple monitors can report to me
        private List<int> m_subids = new List<int>(); // ID of each submonitor

        private List<double> m_subestimates = new List<double>(); // Current scale values for each submonitor
        private double m_publishedestimate = 0; // If it changes more than this then publish to delegate
        private int m_goal = 0; // What should we reach when progress reaches goal
        private int m_progress = 0; // Someone reports progress
        private Stopwatch m_time = new Stopwatch();

        private double m_minimumpercentchange = 0.1;
        private double m_minimumestimatechange = 1.0;

        public enum EChanged { ESTIMATE, PERCENT, STATE }
        public enum EState { WAITING, RUNNING, DONE }

        public ProgressMonitor(double estimate, int goal, string name, ProgressMonitorDelegate mydelegate) {
            m_estimate = estimate;
            m_goal = goal;
            m_name = name;
            m_delegate = mydelegate;
            m_submonitors = new List<ProgressMonitor>();
        }

        /// <summary>
        /// The sub's estimate is added to mine, and its id is its position in m_submonitors, which
        /// Changed relies on.
        /// </summary>
        public ProgressMonitor AddSub(double estimate, int goal, string name) {
            ProgressMonitor monitor = new ProgressMonitor(estimate, goal, name, this);
            int count = m_subids.Count;
            monitor.m_id = count;
            // First submonitor cancels any estimate & goal on me
            if (count == 0) {
                m_estimate = 0;
                m_goal = 0;
            }
            m_subids.Add(count);
            m_submonitors.Add(monitor);
            m_subestimates.Add(estimate);
            m_estimate += estimate;
            UpdateClient(EChanged.ESTIMATE);
            return monitor;
        }

        public void Start() {
            m_time.Start();
            m_repr = m_name;
            UpdateState(EState.RUNNING);
        }

        public void Stop() {
            // The final estimate becomes the real elapsed time, so the parent corrects its total.
            UpdateEstimate(TimePassed());
            UpdatePercent(100);
            UpdateState(EState.DONE);
        }

        public double TimePassed() {
            return m_time.Elapsed.TotalMilliseconds / 1000.0;
        }

        public void UpdateTime() {
            double passed = TimePassed();
            // Once elapsed time passes the estimate, the estimate follows elapsed time so the
            // percent stays below 100.
            if (passed > m_estimate) {
                UpdateEstimate(passed);
            }
            // With a zero estimate and zero elapsed time this is NaN; UpdatePercent's clamp does
            // not catch NaN.
            double percent = 100 * passed / m_estimate;
            UpdatePercent(percent);
        }

        public void UpdatePercent(double percent) {
            // Changes smaller than 0.1 percent are not reported, to limit update traffic.
            percent = Math.Max(0, Math.Min(100, percent));
            if (Math.Abs(percent - m_percent) >= m_minimumpercentchange) {
                m_percent = percent;
                UpdateClient(EChanged.PERCENT);
            }
        }

        public void UpdateEstimate(double estimate) {
            if (m_estimate == estimate) {
                return;
            }
            m_estimate = estimate;
            UpdateClient(EChanged.ESTIMATE);
        }

        public void UpdateState(EState state) {
            m_state = state;
            UpdateClient(EChanged.STATE);
        }

        /// <summary>
        /// Blends the current estimate with the one implied by the rate so far. Example: slow=4,
        /// estimate 100, 25 percent after 40 s gives rightnow 160 and suggestion (300 + 160) / 4 =
        /// 115.
        /// </summary>
        public void CalculateEstimate(int slow = 1, double minimumpercent = 1) {
            // Slow number of times, then start trusting estimate less, esitmate less with current time
            if (slow < 1) {
                return;
            }
            // Below minimumpercent the rate is too noisy, and a zero percent would divide by zero.
            if (m_percent > minimumpercent) {
                double rightnow = 100 / m_percent * TimePassed();
                double factor = slow;
                double suggestion = (m_estimate * (factor - 1 ) + rightnow) / factor;
                UpdateEstimate(suggestion);
            }
        }

        public void UpdateWeight(int target) {
            // Calculate weight against goal in units
            UpdateGoal(target);
        }

        public void UpdateGoal(int goal) {
            // Set the goal where progress == goal => 100%
            m_goal = goal;
            UpdateProgress(m_progress);
        }

        public void UpdateProgress(int progress) {
            m_progress = progress;
            // Progress past the goal raises the goal, which then recurses into UpdateProgress once
            // with equal values.
            if (m_progress > m_goal) {
                UpdateGoal(m_progress); // Moving target
            }
            if (m_goal > 0) {
                UpdatePercent(100.0 * m_progress / m_goal);
            }
        }

        public void Accumulate(int adding) {
            UpdateProgress(m_progress + adding);
        }

        public void UpdateGoalToEstimate(int goal) {
            // Sets goal AND modifies estimate proportionally
            if (goal < 0) {
                goal = 0;
            }
            if (goal > 0) {
                // Divides by the old goal; if it was zero the factor is infinite.
                double factor = (double)goal / m_goal;
                UpdateEstimate(m_estimate * factor);
                UpdateGoal(goal);
            }
        }

        public void UpdateClient(EChanged changed) {
            m_delegate.Changed(m_id, changed);
        }

        public void Changed(int id, EChanged changed) {
            ProgressMonitor source = m_submonitors[id];
            switch(changed) {
                // Percent is the estimate-weighted mean of the children. Example: children at 50
                // and 100 percent with estimates 30 and 10 give (1500 + 1000) / 40 = 62.5.
                case EChanged.PERCENT: { // Calculate and report to my owner
                    double percent = 0;
                    for (int i = 0; i < m_subestimates.Count; i++) {
                        // Recent changes in a longer running job will not affect me as much as a short job.
                        // Skip this if the estimate is 0, which means there are no submonitors so far.
                        if (m_estimate > 0) {
                            percent += (m_submonitors[i].m_percent * m_subestimates[i]) / m_estimate;
                        }
                    }
                    UpdatePercent(percent);
                    break;
                }
                case EChanged.ESTIMATE: {
                    // Swaps the cached child estimate for its new one, keeping m_estimate equal to
                    // the sum of the cache.
                    m_estimate = m_estimate - m_subestimates[id] + source.m_estimate; // Modify my estimate
                    m_subestimates[id] = source.m_estimate; // update the estimate cache
                    // Let delegate know if we change significantly
                    if (Math.Abs(m_estimate - m_publishedestimate) >= m_minimumestimatechange) {
                        m_publishedestimate = m_estimate;
                        UpdateClient(EChanged.ESTIMATE);
                        Changed(id, EChanged.PERCENT); // recalculate my own percentage
                    }
                    break;
                }
                case EChanged.STATE: { // A submonitors changed states
                    switch(source.m_state) {
                        case EState.RUNNING: {
                            if(m_state == EState.WAITING) {
                                Start();
                            }
                            m_repr = source.m_repr;
                            UpdateClient(EChanged.STATE);
                            break;
                        }
                        case EState.DONE: {
                            // The parent's own state is not changed when a child finishes; its
                            // owner must call Stop.
                            m_repr = m_name;
                            break;
                        }
                    }
                    break;
                }
            }
        }
    }
}
