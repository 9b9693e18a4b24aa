/*
 * Runs the startup chain as callbacks. Init shows the preloader and sends an unsigned "auth"
 * request with the stored HybridId. OnAuth saves the returned HybridId and sends a signed "init"
 * request. OnInit sets the timer and player state, then queues every config into a DefsLoader.
 * When loading succeeds, DefsLoaded restores saved batches and switches to the build scene. Any
 * failure stops the chain through Fail.
 */
using System;
using System.Collections.Generic;
using NetApi.Http;
using NetApi.Responses;
using Shared.Definitions;

/// <summary>
/// The loading scene: authenticates the device, gets the game's state from the server, loads the
/// defs, then opens the home island.
/// </summary>
public class LoadingSceneManager : BaseSceneManager
{
	public override bool Init(SceneInitArgs args)
	{
		base.Init(args);
		Locator.GUI.ShowPreloader();

		var data = new Dictionary<string, object>();
		data["HybridId"] = Locator.Accounts.HybridId;
		Facade.CreateUnsignedRequest(OnAuth, "auth", data);
		return true;
	}

	void OnAuth(object sender, ResponseEventArgs args)
	{
		// The body is parsed only when the transport had no error. Having no error but no response
		// selects Server_AuthJsonCorrupt, and every other failure selects Server_AuthFailed.
		AuthResponse response = args.Error == null ? AuthResponse.Create(args.RawData) : null;
		if (args.Error != null || response == null || !response.IsSuccess)
		{
			Fail(args.Error == null && response == null ? ErrorCodes.Server_AuthJsonCorrupt : ErrorCodes.Server_AuthFailed, args, response);
			return;
		}
		Locator.Accounts.HybridId = response.Data.HybridId;
		Facade.CreateSignedRequest(OnInit, "init", new Dictionary<string, object>());
	}

	void OnInit(object sender, ResponseEventArgs args)
	{
		InitResponse response = args.Error == null ? InitResponse.Create(args.RawData) : null;
		if (args.Error != null || response == null || !response.IsSuccess)
		{
			ErrorCodes code = ErrorCodes.Server_GameInitFailed;
			// The default is GameInitFailed; no transport error with no response gives
			// InitJsonCorrupt, and a response whose code is CODE_ERROR_OLD_CLIENT gives
			// OldClientVersion.
			if (args.Error == null && response == null)
				code = ErrorCodes.Server_InitJsonCorrupt;
			else if (response != null && response.Code == JsonResponse.CODE_ERROR_OLD_CLIENT)
				code = ErrorCodes.Server_OldClientVersion;
			Fail(code, args, response);
			return;
		}

		Locator.Timer = new NetApi.Timer(response.Data.ServerContext.Time);
		Locator.Player = response.Data.PlayerState;
		Locator.Defs = new DefinitionsHolder();

		var loader = new Settings.DefsLoader(response.Data.CdnUrl);
		foreach (Config config in response.Data.Configs)
			loader.AddToQueue(config);
		loader.OnSuccess += DefsLoaded;
		// A null response is passed here, and args.Error is null because init succeeded, so Fail's
		// message ends up as string.Empty.
		loader.OnError += x => Fail(ErrorCodes.Server_LoadConfig, args, null);
		loader.Load();
	}

	void DefsLoaded(string unused)
	{
		Locator.Batches.LoadOldBatches();
		Locator.ScenesSwitcher.SwitchScene(ScenesSwitcher.SCENES.BuildScene);
	}

	static void Fail(ErrorCodes code, ResponseEventArgs args, JsonResponse response)
	{
		// The transport error's message wins, then the response's message, else an empty string.
		string message = args.Error != null ? args.Error.Message : (response != null ? response.Message : string.Empty);
		ErrorHandler.Process(new BlockingGameException(code, message));
	}
}
