/*
 * Supplies one lazily opened asynchronous SQLite connection to a database file in the app's
 * private files directory.
 */
using CatNameGenerator.Service;
using SQLite;
using System.IO;
using Android.App;
using Android.OS;
using Environment = System.Environment;
using Process = Android.OS.Process;
using System;
using Android.Content;
using Android.Net;
using Android.Widget;
using MvvmCross;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Networking;

namespace CatNameGenerator.Droid.Services
{
    public class DatabaseService : IDatabaseService
    {
        SQLiteAsyncConnection _connection;

        public SQLiteAsyncConnection Connection
        {
	        get {
		        // The first access creates the connection and every later one returns the same
		        // object, so all callers share one connection.
		        if (_connection is not null)
			        return _connection;

		        var output = Path.Combine(Application.Context.FilesDir.AbsolutePath, "catnames_e97d98ce4f30.sqlite");
		        // storeDateTimeAsTicks keeps DateTime columns as tick counts.
		        _connection = new SQLiteAsyncConnection(output, storeDateTimeAsTicks: true);

		        return _connection;
	        }
        }
    }
}
