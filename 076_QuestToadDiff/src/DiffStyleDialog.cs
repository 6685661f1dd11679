// The compare views use the core's style dialog (one dialog for the query builder's and these views' difference styles).
global using DiffStyleDialog = Quest.Toad.QueryBuilder.DiffStyleDialog;
