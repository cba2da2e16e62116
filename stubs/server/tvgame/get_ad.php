// Stand-in for the game's ad server: an advert is on offer (result 1), its picture is ad.png.
{"result":"1","message":"advert","ad_url":"http://ads.example/tvgame/ad.png"}