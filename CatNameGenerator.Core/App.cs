using CatNameGenerator.Core.ViewModels;
using CatNameGenerator.DataAccess;
using CatNameGenerator.Model;
using CatNameGenerator.Service;
using MvvmCross;
using MvvmCross.ViewModels;

namespace CatNameGenerator.Core
{
    public class App : MvxApplication
    {
        public override void Initialize()
        {
            var connection = Mvx.IoCProvider.Resolve<IDatabaseService>().Connection;
            connection.CreateTableAsync<FavoriteEntity>().Wait();
            Mvx.IoCProvider.RegisterSingleton<IFavoriteRepository>(new FavoriteRepository(connection));

            RegisterAppStart<UpdateViewModel>();
        }
    }
}
