/*
 * Runs shared commands locally against the player state and queues each successful one into the
 * outgoing batch through Locator.Batches. Init creates the holders for commands, services and
 * processes and subscribes CheckServicesResult to batch success. Service results returned in a
 * batch response are applied through their service and recorded with UseServiceResultCommand,
 * after which the batch is sent at once. ExecuteService and ExecuteCommand share the forceSend
 * flag, so calling ExecuteService while a command executes makes that command's batch change go
 * out immediately.
 */
using UnityEngine;
using Shared.Commands;
using Shared.DataModels;
using Shared.Args;
using System;
using Shared.Services;
using Shared;
using Shared.Processes;
using NetApi.Responses;
using Common;

namespace Common
{
	public class CommandsExecutor
	{
		private CommandsHolder commands;
		private ServicesHolder services;
		private ProcessesHolder processes;

		public CommandsExecutor()
		{

		}

		public void Init()
		{
			commands = new CommandsHolder();
			services = new ServicesHolder();
			processes = new ProcessesHolder();

			Locator.Batches.OnBatchSuccess += CheckServicesResult;	
		}

		/// <summary>
		/// Subscribes the batch handler again without rebuilding the holders, so the registered
		/// commands, services and processes are kept.
		/// </summary>
		public void Reinit()
		{
			Locator.Batches.OnBatchSuccess += CheckServicesResult;	
		}

		public CommandExecutionResult CanExecuteCommand(PlayerStateModel state, string commandId, BaseCommandArgs args)
		{
			if (!commands.ContainsKey(commandId))
			{
				return new CommandExecutionResult(Shared.Constants.ExecutionResult.CommandNotFound);
			}
			return commands[commandId].CanExecute(state, args, Locator.Timer.ServerTime);
		}

		public int GetInstantFinishPrice(PlayerStateModel state, string commandId, BaseCommandArgs args)
		{
			return commands[commandId].GetInstantFinishPrice(state, args, Locator.Timer.ServerTime);
		}

		public CommandExecutionResult ExecuteCommand(PlayerStateModel state, string commandId, BaseCommandArgs args)
		{
			// Cleared before the command runs and read after it, so only an ExecuteService call
			// made during this execution forces a send.
			forceSend = false;

			if (!commands.ContainsKey(commandId))
			{
				return new CommandExecutionResult(Shared.Constants.ExecutionResult.CommandNotFound);
			}

			var result = commands[commandId].Execute(state, args, Locator.Timer.ServerTime);
			if (result.GetResult() != Shared.Constants.ExecutionResult.Ok)
			{	// FATAL ERROR when sharedState.Execute returns not Ok! We must not run any commands at all!
				Logger.Error(result);
				ErrorHandler.Process(new BlockingGameException(ErrorCodes.SL_ExecFailed, String.Empty));
				return result;
			}

			// Reached only when local execution returned Ok; the change is queued, not sent,
			// unless forceSend was set.
			Locator.Batches.AddChange(commandId, args, false);

			if (forceSend)
			{
				Locator.Batches.ForceSend();
			}

			return result;
		}

		public BaseProcess GetProcess(string processId)
		{
			if (!processes.ContainsKey(processId))
			{
				// An unknown process id throws instead of returning null.
				throw new System.Exception("No valid process for id: " + processId);
			}
			return processes[processId];
		}

		private bool forceSend;
		public CommandExecutionResult ExecuteService(PlayerStateModel state, string serviceId, BaseCommandArgs args)
		{
			forceSend = true;
			return CommandExecutionResult.Done();
		}

		public bool UseServiceResult(PlayerStateModel state, ServiceExecuteResultData serviceData)
		{
			// A result without a service id throws with its id, command id and data.
			if (serviceData.ServiceId == null)
			{
				var text = "Service id is null:\nId {0} \nCommandId {1} \nResultData {2}";
				throw new System.Exception(string.Format(text, serviceData.Id, serviceData.CommandId, serviceData.ResultData));
			}
			if (!services.ContainsKey(serviceData.ServiceId))
			{
				return false;
			}

			var time = Locator.Timer.ServerTime;
			// Returns false, without recording anything, when the service is unknown or rejects
			// the result. Otherwise the same server time is passed to the service and stored in
			// the record command.
			if (!services[serviceData.ServiceId].UseResult(state, serviceData.GetResult(), time))
			{
				return false;
			}
			var args = new BaseCommandArgs();

			args.Set("Id", serviceData.Id);
			args.Set("CommandId", serviceData.CommandId);
			args.Set("ServiceId", serviceData.ServiceId);
			args.Set("Time", time);

			ExecuteCommand(state, "UseServiceResultCommand", args);
			return true;
		}

		public void CheckServicesResult(BatchExecuteResponse response)
		{
			if (Locator.Player == null)
			{
				return;
			}
			if (null != response.Data && response.Data.Count > 0)
			{
				// Collected over every result, so a single ForceSend covers the whole response.
				bool needToSend = false;
				foreach (ServiceExecuteResultData serviceData in response.Data)
				{
					bool usedResult = UseServiceResult(Locator.Player, serviceData);
					if (usedResult)
					{
						needToSend = true;
					}
				}
				if (true == needToSend)
				{
					Locator.Batches.ForceSend();
				}
			}
		}
	}
}
