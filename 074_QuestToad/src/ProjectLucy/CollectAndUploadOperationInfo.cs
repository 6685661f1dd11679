/*
 * Tracks a three-step job for one node: collecting, loading to the client, then uploading. Setting
 * CurrentStep marks that step Processing. Setting a step's state to a final value raises that
 * step's event, then settles the overall Result and calls OnOperationEnded. A Skipped step ignores
 * further writes until ResetToInitialState, which the constructor also calls, and size and percent
 * counters are written atomically through Interlocked.
 */
using System;

using Quest.Toad.Grouping;
using Quest.Toad.Util;

namespace Quest.Toad.ProjectLucy
{
  public class CollectAndUploadOperationInfo : OperationInfo
  {
    private int m_collectingPercent;
    private long m_collectedLoadedlSize;
    private long m_collectedTotalSize;
    private long m_uploadSize;

    private OperationStep m_currentStep;
    private OperationState m_collectState;
    private OperationState m_loadToClientState;
    private OperationState m_uploadState;

    public CollectAndUploadOperationInfo(Node node, ProjectLucyServerSettings settings, bool silent)
    {
      Node = node;
      Settings = settings;
      ResetToInitialState(silent);
    }

    /// <summary>
    /// Setting CurrentStep to Collecting is what returns the collect state to Processing. The other
    /// two states are written to their fields directly, which bypasses the Skipped guard and raises
    /// no events. Subscribers are removed, so handlers must be attached again after each reset, and
    /// error texts are left unchanged.
    /// </summary>
    public void ResetToInitialState(bool silent)
    {
      Silent = silent;
      CurrentStep = OperationStep.Collecting;
      m_loadToClientState = OperationState.Waiting;
      m_uploadState = OperationState.Waiting;
      m_collectingPercent = 0;
      m_collectedLoadedlSize = 0;
      m_collectedTotalSize = 0;
      m_uploadSize = 0;
      IsCancellationRequested = false;
      Result = OperationResult.Undefined;
      CollectFinished = null;
      LoadToClientFinished = null;
      UploadFinished = null;
    }

    public bool Silent { get; set; }

    /// <summary>
    /// Only the new step's state changes; the previous step keeps whatever state was last set on
    /// it.
    /// </summary>
    public OperationStep CurrentStep
    {
      get { return m_currentStep; }
      set
      {
        m_currentStep = value;
        switch(m_currentStep)
        {
          case OperationStep.Collecting:
            m_collectState = OperationState.Processing;
            break;
          case OperationStep.LoadingToClient:
            m_loadToClientState = OperationState.Processing;
            break;
          case OperationStep.Uploading:
            m_uploadState = OperationState.Processing;
            break;
        }
      }
    }

    public OperationState CollectState
    {
      get { return m_collectState; }
      set
      {
        // Once Skipped, the state is frozen, so later writes, including cancellation, have no
        // effect and raise no event.
        if (m_collectState != OperationState.Skipped)
        {
          m_collectState = value;
          // The event fires before the Result is settled, so handlers here still see the earlier
          // Result.
          if (IsFinalOperationState(value))
          {
            if (CollectFinished != null)
            {
              CollectFinished(this);
            }
            CheckOperationEnded(value);
          }
        }
      }
    }

    public OperationState LoadToClientState
    {
      get { return m_loadToClientState; }
      set
      {
        if (m_loadToClientState != OperationState.Skipped)
        {
          m_loadToClientState = value;
          if (IsFinalOperationState(value))
          {
            if (LoadToClientFinished != null)
            {
              LoadToClientFinished(this);
            }
            CheckOperationEnded(value);
          }
        }
      }
    }

    public OperationState UploadState
    {
      get { return m_uploadState; }
      set
      {
        if (m_uploadState != OperationState.Skipped)
        {
          m_uploadState = value;
          if (IsFinalOperationState(value))
          {
            if (UploadFinished != null)
            {
              UploadFinished(this);
            }
            CheckOperationEnded(value);
          }
        }
      }
    }

    public string CollectErrorText { get; set; }
    public string LoadToClientErrorText { get; set; }
    public string UploadErrorText { get; set; }

    public int CollectingPercent
    {
      get { return m_collectingPercent; }
      set { System.Threading.Interlocked.Exchange(ref m_collectingPercent, value); }
    }

    /// <summary>
    /// Размер собранной и загруженной информации для одного соединения.
    /// </summary>
    public long CollectedLoadedlSize
    {
      get { return m_collectedLoadedlSize; }
      set { System.Threading.Interlocked.Exchange(ref m_collectedLoadedlSize, value); }
    }

    /// <summary>
    /// Размер всех собранных и загруженных архивов для одного соединения.
    /// </summary>
    public long CollectedTotalSize
    {
      get { return m_collectedTotalSize; }
      set { System.Threading.Interlocked.Exchange(ref m_collectedTotalSize, value); }
    }

    public long UploadSize
    {
      get { return m_uploadSize; }
      set { System.Threading.Interlocked.Exchange(ref m_uploadSize, value); }
    }

    /// <summary>
    /// Cancels only the step in progress, through its state setter, so that step's finished event
    /// and OnOperationEnded run unless the step was Skipped.
    /// </summary>
    public override void SetCancelled()
    {
      switch (CurrentStep)
      {
        case OperationStep.Collecting:
          CollectState = OperationState.Cancelled;
          break;
        case OperationStep.LoadingToClient:
          LoadToClientState = OperationState.Cancelled;
          break;
        case OperationStep.Uploading:
          UploadState = OperationState.Cancelled;
          break;
      }
    }

    /// <summary>
    /// Error and Cancelled decide the Result at any step. Otherwise a final state sets Result only
    /// while the step is Uploading. For example, a collect that ends in Warning leaves Result
    /// unchanged, and a later successful upload then gives Warning because the collect state is
    /// still Warning. OnOperationEnded is called after every final state, whichever branch ran.
    /// </summary>
    private void CheckOperationEnded(OperationState state)
    {
      if (state == OperationState.Error)
      {
        Result = OperationResult.Error;
      }
      else if (state == OperationState.Cancelled)
      {
        Result = OperationResult.Cancelled;
      }
      else if (CurrentStep == OperationStep.Uploading)
      {
        Result = CollectState == OperationState.Warning ||
                 LoadToClientState == OperationState.Warning ||
                 UploadState == OperationState.Warning ?
                 OperationResult.Warning :
                 OperationResult.Success;
      }
    
      OnOperationEnded();
    }

    /// <summary>
    /// Action to be performed after collection is finished
    /// </summary>
    public event Action<CollectAndUploadOperationInfo> CollectFinished;

    /// <summary>
    /// Action to be performed after loading to client is finished
    /// </summary>
    public event Action<CollectAndUploadOperationInfo> LoadToClientFinished;

    /// <summary>
    /// Action to be performed after upload is finished
    /// </summary>
    public event Action<CollectAndUploadOperationInfo> UploadFinished;
  }
}
