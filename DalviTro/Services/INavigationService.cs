/*
 * Navigation contract keyed by view model type; the implementation maps each type to a page.
 */
using System.Threading.Tasks;

namespace DalviTro.Services
{
    public interface INavigationService
    {
        Task NavigateToAsync<TViewModel>();
    }
}
