/*
 * Wraps the Fyber SDK behind BaseAdController: Init starts the SDK, subscribes to its static
 * callbacks and creates one state machine per ad format. Each callback turns an SDK event into a
 * Command on the matching process. That process accepts the command only if its transition table
 * defines a move from the current state, then runs the side effect, such as requesting or starting
 * an ad. The controller holds the retry counters and load-time marks, and each process holds its
 * loaded Ad. Init must run first; every handler and readiness check tolerates the processes being
 * null.
 */
namespace AdvertisingPack
{
	using System;
	using System.Collections.Generic;
	using FyberPlugin;
	using UnityEngine;

	public class FyberController : BaseAdController
	{
		/// <summary>
		/// Whole seconds since the Unix epoch in UTC, truncated to int; compared with the
		/// invoke-after-load marks to decide whether a freshly loaded ad is started at once.
		/// </summary>
		private int timestamp
		{
			get { return (int) DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds; }
		}

		private static bool printDebug = false;
		private Settings fyberSettings;
		private InterstitialProcess interstitialProccess;
		private int invokeInterstitialAfterLoad;
		/// <summary>
		/// Width in seconds of that window: a load counts when timestamp minus the mark is at most
		/// this value, so 1002 - 1000 = 2 passes and 1004 - 1000 = 4 does not.
		/// </summary>
		private int awaitLoading = 3;
		private int interstitialRetryCounter;
		/// <summary>
		/// Retries allowed per format after a failed load; checking before incrementing allows
		/// three extra requests, four in total, until a load or a finish resets the counter.
		/// </summary>
		private int maxRetryCount = 3;
		private RewardedVideoProcess rewardedVideoProcess;
		private int invokeRewardedVideoAfterLoad;
		private int rewardedVideoRetryCounter;

		public enum AdState
		{
			EMPTY,
			WAITING,
			REQUESTING,
			READY,
			INVOKING,
			SHOWING
		}

		/// <summary>
		/// Inputs to the state machine; which commands a state accepts is set only by the
		/// transition table in VideoProcess.
		/// </summary>
		public enum Command
		{
			Invoke,
			Show,
			Request,
			Finish,
			Payout,
			Loaded,
			Failed
		}

		#region API methods

		public override void Init()
		{
			string appID = SDKInfo.GetKey("WuXavW9203NkJy40603820cVVktRHe");
			string securityKey = SDKInfo.GetKey("fd67884056NrjSgxk9322ixtfgLVVaHP");
			// Without both keys the SDK is not started and no process is created, so the ready
			// checks return false and every callback handler skips its work.
			if (string.IsNullOrEmpty(appID) || string.IsNullOrEmpty(securityKey))
				return;

			if (printDebug) Debug.Log("FyberController.Init()");
			fyberSettings = Fyber.With(appID)
				.WithSecurityToken(securityKey)
				.Start();

			// These SDK events are static; the finalizer detaches the same handlers.
			FyberCallback.AdStarted += OnAdStarted;
			FyberCallback.AdFinished += OnAdFinished;
			FyberCallback.AdAvailable += OnAdAvailable;
			FyberCallback.AdNotAvailable += OnAdNotAvailable;
			FyberCallback.RequestFail += OnRequestFail;
			FyberCallback.NativeError += OnNativeError;

			interstitialProccess = new InterstitialProcess();
			invokeInterstitialAfterLoad = 0;
			interstitialRetryCounter = 0;
			// Only the interstitial is requested here; the rewarded video is first requested by a
			// later callback, such as OnAdAvailable finding it EMPTY.
			if (interstitialProccess != null)
				interstitialProccess.ExecuteCommand(Command.Request);

			rewardedVideoProcess = new RewardedVideoProcess();
			invokeRewardedVideoAfterLoad = 0;
			rewardedVideoRetryCounter = 0;
		}

		/// <summary>
		/// Starts a ready ad at once; otherwise requests one and marks the time, so that
		/// OnAdAvailable starts it when it loads within awaitLoading.
		/// </summary>
		public override void ShowInterstitial()
		{
			if (IsInterstitialReady())
			{
				interstitialProccess.ExecuteCommand(Command.Invoke);
			}
			else if (interstitialProccess != null)
			{
				invokeInterstitialAfterLoad = timestamp;
				interstitialProccess.ExecuteCommand(Command.Request);
			}
		}

		public override void ShowRewardedVideo()
		{
			if (IsRewardedVideoReady())
			{
				rewardedVideoProcess.ExecuteCommand(Command.Invoke);
			}
			else if (rewardedVideoProcess != null)
			{
				invokeRewardedVideoAfterLoad = timestamp;
				rewardedVideoProcess.ExecuteCommand(Command.Request);
			}
		}

		public override bool IsInterstitialReady()
		{
			return (interstitialProccess != null && interstitialProccess.CurrentState == AdState.READY);
		}

		public override bool IsRewardedVideoReady()
		{
			return (rewardedVideoProcess != null && rewardedVideoProcess.CurrentState == AdState.READY);
		}

		#endregion

		#region Fyber callbacks

		private void OnNativeError(string message)
		{
			if (printDebug) Debug.Log("Catch native error: " + message);
		}

		private void OnAdStarted(Ad ad)
		{
			if (printDebug) Debug.Log("Receive OnAdStarted " + ad.AdFormat);

			// Show moves a READY or INVOKING process to SHOWING; the impression is reported before
			// that check, so it fires even if the command is rejected.
			switch (ad.AdFormat)
			{
				case AdFormat.INTERSTITIAL:
					OnInterstitialImpression();
					if (interstitialProccess != null)
						interstitialProccess.ExecuteCommand(Command.Show);
					break;
				case AdFormat.REWARDED_VIDEO:
					OnRewardedVideoImpression();
					if (rewardedVideoProcess != null)
						rewardedVideoProcess.ExecuteCommand(Command.Show);
					break;
			}
		}

		private void OnAdFinished(AdResult result)
		{
			if (printDebug) Debug.Log("Receive OnAdFinished " + result.AdFormat);

			switch (result.AdFormat)
			{
				case AdFormat.INTERSTITIAL:
					// Resetting here gives the follow-up Request below the full retry budget.
					interstitialRetryCounter = 0;
					OnInterstitialFinished();
					if (interstitialProccess != null)
					{
						// Finish must come first: it returns SHOWING or INVOKING to EMPTY, the
						// only state from which Request is accepted.
						interstitialProccess.ExecuteCommand(Command.Finish);
						interstitialProccess.ExecuteCommand(Command.Request);
					}
					break;
				case AdFormat.REWARDED_VIDEO:
					rewardedVideoRetryCounter = 0;
					if (printDebug) Debug.Log("result.Status " + result.Status);
					// Only this message counts as a completed view and earns the reward through
					// Payout; any other result is reported as a close.
					if (result.Message.Equals("CLOSE_FINISHED"))
					{
						OnRewardedVideoSuccess();
						if (rewardedVideoProcess != null)
							rewardedVideoProcess.ExecuteCommand(Command.Payout);
					}
					else
					{
						OnRewardedVideoClosed();
						if (rewardedVideoProcess != null)
							rewardedVideoProcess.ExecuteCommand(Command.Finish);
					}
					if (rewardedVideoProcess != null)
						rewardedVideoProcess.ExecuteCommand(Command.Request);
					break;
			}
		}

		private void OnAdAvailable(Ad ad)
		{
			if (printDebug) Debug.Log("Receive OnAdAvailable " + ad.AdFormat);

			switch (ad.AdFormat)
			{
				case AdFormat.INTERSTITIAL:
					interstitialRetryCounter = 0;
					if (interstitialProccess != null)
						interstitialProccess.ExecuteCommand(Command.Loaded, ad);
					Debug.Log("timestamp: " + timestamp);
					if (timestamp - invokeInterstitialAfterLoad <= awaitLoading)
					{
						// The mark is used once, so the load that follows this ad's finish waits.
						invokeInterstitialAfterLoad = 0;
						if (interstitialProccess != null)
							interstitialProccess.ExecuteCommand(Command.Invoke);
					}
					// Loading one format requests the other if it is idle, so the two formats load
					// one after another.
					if (rewardedVideoProcess != null && rewardedVideoProcess.CurrentState == AdState.EMPTY)
					{
						rewardedVideoRetryCounter = 0;
						rewardedVideoProcess.ExecuteCommand(Command.Request);
					}
					break;
				case AdFormat.REWARDED_VIDEO:
					rewardedVideoRetryCounter = 0;
					if (rewardedVideoProcess != null)
						rewardedVideoProcess.ExecuteCommand(Command.Loaded, ad);
					Debug.Log("timestamp: " + timestamp);
					if (timestamp - invokeRewardedVideoAfterLoad <= awaitLoading)
					{
						invokeRewardedVideoAfterLoad = 0;
						if (rewardedVideoProcess != null)
							rewardedVideoProcess.ExecuteCommand(Command.Invoke);
					}
					if (interstitialProccess != null && interstitialProccess.CurrentState == AdState.EMPTY)
					{
						interstitialRetryCounter = 0;
						interstitialProccess.ExecuteCommand(Command.Request);
					}
					break;
			}
		}

		private void OnAdNotAvailable(AdFormat format)
		{
			if (printDebug) Debug.Log("Receive OnAdNotAvailable " + format);
			switch (format)
			{
				case AdFormat.INTERSTITIAL:
					if (interstitialProccess != null)
					{
						// Failed returns REQUESTING to EMPTY, which lets the immediate Request be
						// accepted; once the counter reaches maxRetryCount the process stays
						// EMPTY.
						interstitialProccess.ExecuteCommand(Command.Failed);
						if (interstitialRetryCounter < maxRetryCount)
						{
							interstitialRetryCounter++;
							interstitialProccess.ExecuteCommand(Command.Request);
						}
					}
					break;
				case AdFormat.REWARDED_VIDEO:
					if (rewardedVideoProcess != null)
					{
						rewardedVideoProcess.ExecuteCommand(Command.Failed);
						if (rewardedVideoRetryCounter < maxRetryCount)
						{
							rewardedVideoRetryCounter++;
							rewardedVideoProcess.ExecuteCommand(Command.Request);
						}

					}
					break;
			}
		}

		private void OnRequestFail(RequestError requestError)
		{
			if (printDebug) Debug.Log("RequestError Description: " + requestError.Description);

			// The error carries no format, so both processes are treated as failed unless already
			// READY; from EMPTY the Failed command is rejected and only the retry request takes
			// effect.
			if (!IsInterstitialReady())
			{
				if (interstitialProccess != null)
				{
					interstitialProccess.ExecuteCommand(Command.Failed);
					if (interstitialRetryCounter < maxRetryCount)
					{
						interstitialRetryCounter++;
						interstitialProccess.ExecuteCommand(Command.Request);
					}
				}
			}
			if (!IsRewardedVideoReady())
			{
				if (rewardedVideoProcess != null)
				{
					rewardedVideoProcess.ExecuteCommand(Command.Failed);
					if (rewardedVideoRetryCounter < maxRetryCount)
					{
						rewardedVideoRetryCounter++;
						rewardedVideoProcess.ExecuteCommand(Command.Request);
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// Detaches the handlers that Init attached; runs only when the garbage collector finalizes
		/// this object.
		/// </summary>
		~FyberController()
		{
			FyberCallback.AdStarted -= OnAdStarted;
			FyberCallback.AdFinished -= OnAdFinished;
			FyberCallback.AdAvailable -= OnAdAvailable;
			FyberCallback.AdNotAvailable -= OnAdNotAvailable;
			FyberCallback.RequestFail -= OnRequestFail;
			FyberCallback.NativeError -= OnNativeError;
		}

		/// <summary>
		/// State machine shared by both ad formats: a table maps each (state, command) pair to the
		/// next state, and pairs not in the table leave the state unchanged.
		/// </summary>
		private class VideoProcess
		{
			protected Dictionary<StateTransition, AdState> transitions;


			protected class StateTransition
			{
				private readonly AdState CurrentState;
				private readonly Command Command;

				public StateTransition(AdState currentState, Command command)
				{
					CurrentState = currentState;
					Command = command;
				}

				/// <summary>
				/// Equal pairs give equal hashes, which Dictionary lookups need; Equals then tells
				/// apart pairs whose hashes match.
				/// </summary>
				public override int GetHashCode()
				{
					return 17 + 31 * CurrentState.GetHashCode() + 31 * Command.GetHashCode();
				}

				public override bool Equals(object obj)
				{
					StateTransition other = obj as StateTransition;
					return other != null && CurrentState == other.CurrentState && Command == other.Command;
				}
			}

			public VideoProcess()
			{
				CurrentState = AdState.EMPTY;

				// READY, INVOKING and SHOWING lead back to EMPTY only through Finish or Payout.
				// Loaded is accepted from EMPTY, so a load that arrives without a request still
				// becomes READY.
				transitions = new Dictionary<StateTransition, AdState>
				{
					{ new StateTransition(AdState.EMPTY, Command.Request), AdState.REQUESTING },
					{ new StateTransition(AdState.EMPTY, Command.Loaded), AdState.READY },

					{ new StateTransition(AdState.REQUESTING, Command.Failed), AdState.EMPTY },
					{ new StateTransition(AdState.REQUESTING, Command.Loaded), AdState.READY },

					{ new StateTransition(AdState.READY, Command.Show), AdState.SHOWING },
					{ new StateTransition(AdState.READY, Command.Invoke), AdState.INVOKING },
					{ new StateTransition(AdState.INVOKING, Command.Show), AdState.SHOWING },
					{ new StateTransition(AdState.INVOKING, Command.Finish), AdState.EMPTY },
					{ new StateTransition(AdState.INVOKING, Command.Payout), AdState.EMPTY },

					{ new StateTransition(AdState.SHOWING, Command.Finish), AdState.EMPTY },
					{ new StateTransition(AdState.SHOWING, Command.Payout), AdState.EMPTY }
				};
			}

			public AdState CurrentState { get; protected set; }

			public AdState GetNext(Command command)
			{
				StateTransition transition = new StateTransition(CurrentState, command);
				AdState nextState;
				// A missing pair returns the current state, which ExecuteCommand reads as a
				// rejected command.
				if (!transitions.TryGetValue(transition, out nextState))
					return CurrentState;
				return nextState;
			}

			public virtual AdState MoveNext(Command command)
			{
				CurrentState = GetNext(command);
				return CurrentState;
			}
		}

		private class InterstitialProcess : VideoProcess
		{
			private Ad interstitialAd;

			public InterstitialProcess()
				: base()
			{
				interstitialAd = null;
			}

			/// <summary>
			/// With no network, Failed is issued at once; MoveNext has already set REQUESTING, so
			/// this nested call returns the process to EMPTY without a retry.
			/// </summary>
			private void RequestAd()
			{
				if (Application.internetReachability != NetworkReachability.NotReachable)
				{
					InterstitialRequester request = InterstitialRequester.Create();
					request.Request();
				}
				else
				{
					ExecuteCommand(Command.Failed);
				}
			}

			/// <summary>
			/// Clearing the reference after Start means each loaded ad is started at most once; the
			/// state stays INVOKING until the SDK reports the start. With no ad, Finish drops
			/// INVOKING back to EMPTY.
			/// </summary>
			private void StartAd()
			{
				if (interstitialAd != null)
				{
					interstitialAd.Start();
					interstitialAd = null;
				}
				else
				{
					ExecuteCommand(Command.Finish);
				}
			}

			public void ExecuteCommand(Command command, Ad ad = null)
			{
				// A command is accepted only when the table yields a different state. The state
				// moves before the side effect runs, so nested ExecuteCommand calls from RequestAd
				// or StartAd see the new state.
				if (GetNext(command) != CurrentState)
				{
					if (printDebug) Debug.Log("InterstitialProcess - Command " + command + " switches state to " + GetNext(command));
					MoveNext(command);

					switch (command)
					{
						case Command.Request:
							RequestAd();
							break;
						case Command.Show:
							break;
						case Command.Invoke:
							StartAd();
							break;
						case Command.Finish:
						case Command.Payout:
							interstitialAd = null;
							break;
						case Command.Loaded:
							// A null ad still leaves the state READY with nothing stored, so a
							// later Invoke takes the Finish path in StartAd.
							if (ad != null)
								interstitialAd = ad;
							break;
						case Command.Failed:
							interstitialAd = null;
							break;
						default:
							break;
					}
				}
				else
				{
					if (printDebug) Debug.LogError("InterstitialProcess - wrong transition: " + command + " from state " + CurrentState);
				}
			}
		}

		private class RewardedVideoProcess : VideoProcess
		{
			private Ad rewardedVideoAd;

			private void RequestAd()
			{
				if (Application.internetReachability != NetworkReachability.NotReachable)
				{
					RewardedVideoRequester request = RewardedVideoRequester.Create();
					request.Request();
				}
				else
				{
					ExecuteCommand(Command.Failed);
				}
			}

			private void StartAd()
			{
				if (rewardedVideoAd != null)
				{
					rewardedVideoAd.Start();
					rewardedVideoAd = null;
				}
				else
				{
					ExecuteCommand(Command.Finish);
				}
			}

			public void ExecuteCommand(Command command, Ad ad = null)
			{
				// Same acceptance rule, order and side effects as the interstitial process.
				if (GetNext(command) != CurrentState)
				{
					if (printDebug) Debug.Log("RewardedVideoProccess - Command " + command + " switches state to " + GetNext(command));
					MoveNext(command);

					switch (command)
					{
						case Command.Request:
							RequestAd();
							break;
						case Command.Show:
							break;
						case Command.Invoke:
							StartAd();
							break;
						case Command.Finish:
						case Command.Payout:
							rewardedVideoAd = null;
							break;
						case Command.Loaded:
							if (ad != null)
								rewardedVideoAd = ad;
							break;
						case Command.Failed:
							rewardedVideoAd = null;
							break;
						default:
							break;
					}
				}
				else
				{
					if (printDebug) Debug.Log("RewardedVideoProccess - wrong transition " + command + " from state " + CurrentState);
				}
			}
		}
	}
}
