/*
 * Adds paging to the list base class: the first load fetches page 1 with a page size of 10, and
 * LoadMoreData appends each later page to ListItems. ShouldLoadMore is the gate between them. It
 * becomes true only when a fetch returns exactly a full page, e.g. 10 items, and false on 7, so a
 * short page stops paging until RefreshData resets PageNumber to 1.
 */
using System.Threading.Tasks;
using Dranono.Mobile.Services.Common.Helpers;
using Dranono.Mobile.Services.Common.Extensions;

namespace Dranono.Mobile.Core.Common.ViewModels
{
    public abstract class
        BaseEndlessListViewModel<TList, TItem> : BaseListViewModel<TList, TItem>
    {
        protected Services.Common.Models.Query.Interfaces.IPagedListQueryModel PagedListQueryModel;

        protected BaseEndlessListViewModel()
        {
            PagedListQueryModel = new Services.Common.Models.Query.PagedListQueryModel();
            PagedListQueryModel.PageNumber = 1;
            PagedListQueryModel.PageSize = 10;

            // Later pages are always fetched with useCache false, and a fault in the returned task
            // goes to HandleFault under the label "LoadMoreData".
            LoadMoreDataCommand = RateLimitCommandWrapper.Create(() =>
                LoadMoreData(false).HandleFault("LoadMoreData"));
        }


        public bool ShouldLoadMore { get; set; }

        public Xamarin.Forms.Command LoadMoreDataCommand { get; set; }


        protected override async Task<bool> LoadPageData()
        {
            var baseLoadData = await base.LoadPageData();

            // Compares the count now in ListItems with the page size, e.g. 10 of 10 allows more
            // pages and 4 of 10 does not.
            ShouldLoadMore = ListItems.Count == PagedListQueryModel.PageSize;

            return baseLoadData;
        }

        protected override void RefreshData()
        {
            PagedListQueryModel.PageNumber = 1;

            base.RefreshData();
        }

        protected async Task LoadMoreData(bool useCache)
        {
            if (!ShouldLoadMore || RefreshCancellationSource.IsCancellationRequested)
                return;

            // The page number is advanced before the request, and a null result rolls it back.
            PagedListQueryModel.PageNumber++;

            var items = await LoadListItems(useCache, RefreshCancellationSource.Token);

            if (items == null)
            {
                PagedListQueryModel.PageNumber--;
                return;
            }

            foreach (var item in items)
            {
                ListItems.Add(item);
            }

            ShouldLoadMore = items.Count == PagedListQueryModel.PageSize;
        }
    }
}
