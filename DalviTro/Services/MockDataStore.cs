/*
 * In-memory item store seeded with three sample items; its task-returning methods finish at once,
 * with no real asynchronous work.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DalviTro.Models;

namespace DalviTro.Services
{
    public class MockDataStore
    {
        /// <summary>
        /// Ids are new GUIDs, so they differ on every instance and every run.
        /// </summary>
        readonly List<Item> items = new List<Item>
        {
            new Item { Id = Guid.NewGuid().ToString(), Text = "First item", Description = "This is an item description." },
            new Item { Id = Guid.NewGuid().ToString(), Text = "Second item", Description = "This is an item description." },
            new Item { Id = Guid.NewGuid().ToString(), Text = "Third item", Description = "This is an item description." }
        };

        public Task AddItemAsync(Item item)
        {
            items.Add(item);
            return Task.CompletedTask;
        }

        public Task<List<Item>> GetItemsAsync()
        {
            // Returns a copy of the list, so callers can clear or add to it without changing the
            // store; the Item objects themselves are shared.
            return Task.FromResult(new List<Item>(items));
        }
    }
}
